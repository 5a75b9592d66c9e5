<%@ WebService Language="C#" CodeBehind="ParkWS.asmx.cs" Class="Integration.Interface.WebService.ParkWS" %>
