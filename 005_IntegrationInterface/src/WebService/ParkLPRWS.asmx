<%@ WebService Language="C#" CodeBehind="ParkLPRWS.asmx.cs" Class="Integration.Interface.WebService.ParkLPRWS" %>
