-- Schema of the integration database (MariaDB dialect); loaded by scripts/start.sh.
-- Tables, views and procedures that the parking services (ParkWS, ParkLPRWS) and the operator
-- check (DataCatch) reach, in their plainest working form.
SET NAMES utf8mb4;

-- Operators, their groups and rights
CREATE TABLE Basic_Operators (OPName VARCHAR(50) NOT NULL PRIMARY KEY, OPLongName VARCHAR(100), Description VARCHAR(200),
  Password VARCHAR(200), IsStop TINYINT(1) NOT NULL DEFAULT 0, IsDelete TINYINT(1) NOT NULL DEFAULT 0);
CREATE TABLE Basic_WorkGroup (GroupName VARCHAR(50) NOT NULL PRIMARY KEY, Description VARCHAR(200), Remark VARCHAR(200));
CREATE TABLE Basic_OperatorsBelongto (OPName VARCHAR(50) NOT NULL, GroupName VARCHAR(50) NOT NULL, PRIMARY KEY (OPName, GroupName));
CREATE TABLE Basic_OperatorsDeptRight (OPName VARCHAR(50) NOT NULL, DeptID INT NOT NULL, PRIMARY KEY (OPName, DeptID));
CREATE TABLE Basic_OperatorsParkSecurityRight (OPName VARCHAR(50) NOT NULL, SecurityGroupID INT NOT NULL, PRIMARY KEY (OPName, SecurityGroupID));
CREATE TABLE Basic_OperatorsParkingRight (OPName VARCHAR(50) NOT NULL, LineID INT NOT NULL, DeviceID INT NOT NULL, DotID INT NOT NULL,
  PRIMARY KEY (OPName, LineID, DeviceID, DotID));
CREATE TABLE Basic_OperationLog (AutoID INT AUTO_INCREMENT PRIMARY KEY, Opname VARCHAR(50), LogType INT NOT NULL DEFAULT 0,
  LogTime DATETIME, LogEvent VARCHAR(500), LineID INT, DeviceID INT, DotID INT, Hostname VARCHAR(100), APPID INT NOT NULL DEFAULT 0);
CREATE TABLE Basic_OperatorWorkList (OPWorkID BIGINT AUTO_INCREMENT PRIMARY KEY, APPID INT NOT NULL DEFAULT 0, OPName VARCHAR(50),
  HostName VARCHAR(100), ontime DATETIME, offtime DATETIME, incar INT NOT NULL DEFAULT 0, outcar INT NOT NULL DEFAULT 0,
  inalarm INT NOT NULL DEFAULT 0, outalarm INT NOT NULL DEFAULT 0, cashcount INT NOT NULL DEFAULT 0, cash DECIMAL(18,2) NOT NULL DEFAULT 0,
  CardCount INT NOT NULL DEFAULT 0, Foregift DECIMAL(18,2) NOT NULL DEFAULT 0, Charge DECIMAL(18,2) NOT NULL DEFAULT 0,
  FillCount INT NOT NULL DEFAULT 0, FillMoney DECIMAL(18,2) NOT NULL DEFAULT 0, MonthCount INT NOT NULL DEFAULT 0,
  MonthMoney DECIMAL(18,2) NOT NULL DEFAULT 0, UpdateCount INT NOT NULL DEFAULT 0, UpdateFee DECIMAL(18,2) NOT NULL DEFAULT 0,
  DeleteCount INT NOT NULL DEFAULT 0, BackFillMoney DECIMAL(18,2) NOT NULL DEFAULT 0, BackForegift DECIMAL(18,2) NOT NULL DEFAULT 0);
CREATE TABLE Basic_SysRef (refname VARCHAR(50) NOT NULL PRIMARY KEY, refvalue VARCHAR(200), refbin LONGBLOB);

-- The operator the code names (AppKey "administrator") in the super-user group. The password is
-- stored as DataCatch.EncrypKey(plain, BusinessConfigObject.DecryptKey) gives it.
INSERT INTO Basic_WorkGroup (GroupName, Description) VALUES ('Administrators', 'Super users');
INSERT INTO Basic_Operators (OPName, OPLongName, Password) VALUES ('administrator', 'administrator', '4CC5688FA885F161D4');
INSERT INTO Basic_OperatorsBelongto (OPName, GroupName) VALUES ('administrator', 'Administrators');

-- Departments, groups, personnel and cards
CREATE TABLE Basic_Department (DeptID INT AUTO_INCREMENT PRIMARY KEY, DeptCode VARCHAR(50), DeptName VARCHAR(100), Director VARCHAR(50),
  Remark VARCHAR(200), IsDelete TINYINT(1) NOT NULL DEFAULT 0, ParentDeptID INT NOT NULL DEFAULT 0, ParentDeptName VARCHAR(100),
  OrderID INT NOT NULL DEFAULT 0);
CREATE TABLE Basic_Groups (GroupID INT AUTO_INCREMENT PRIMARY KEY, GroupName VARCHAR(50));
CREATE TABLE Basic_Personnel (PersonnelID INT AUTO_INCREMENT PRIMARY KEY, DeptID INT NOT NULL DEFAULT 0, GroupID INT NOT NULL DEFAULT 0,
  PersonnelName VARCHAR(50), LastName VARCHAR(50), PersonnelCode VARCHAR(50), Sex VARCHAR(10), IDCard VARCHAR(50), Birthday DATETIME,
  Marriage TINYINT(1) NOT NULL DEFAULT 0, Nativeplace VARCHAR(100), Nation VARCHAR(50), AccessionDate DATETIME, DimissionDate DATETIME,
  Duty VARCHAR(50), Diploma VARCHAR(50), School VARCHAR(100), Speciality VARCHAR(100), Address VARCHAR(200), Phone VARCHAR(50),
  Email VARCHAR(100), Remark VARCHAR(200), FloorNumber INT NOT NULL DEFAULT 0, HasPhoto TINYINT(1) NOT NULL DEFAULT 0,
  IsDelete TINYINT(1) NOT NULL DEFAULT 0, CreateDate DATETIME, CreateOPName VARCHAR(50), UpdateDate DATETIME, UpdateOPName VARCHAR(50),
  DeleteDate DATETIME, DeleteOPName VARCHAR(50), Balance DECIMAL(18,2) NOT NULL DEFAULT 0, IsLose TINYINT(1) NOT NULL DEFAULT 0,
  IsStop TINYINT(1) NOT NULL DEFAULT 0, IsVisitor TINYINT(1) NOT NULL DEFAULT 0, MeetingPerson VARCHAR(50), Purpose VARCHAR(200));
CREATE TABLE Basic_PersonnelPhoto (PersonnelID INT NOT NULL PRIMARY KEY, PersonnelPhoto LONGBLOB);
CREATE TABLE Basic_Cards (PersonnelID INT NOT NULL PRIMARY KEY, CardZN VARCHAR(20), CardID VARCHAR(20), CardNO VARCHAR(30) NOT NULL UNIQUE,
  CardHex VARCHAR(20), CreateCardTime DATETIME, UpdateCardTime DATETIME, EndTime DATETIME, AreaID INT NOT NULL DEFAULT 0,
  CardPINID INT NOT NULL DEFAULT 0, IsTemp TINYINT(1) NOT NULL DEFAULT 0, OPName VARCHAR(50), IsAdmin TINYINT(1) NOT NULL DEFAULT 0,
  CardPIN VARCHAR(20), IsSpecial TINYINT(1) NOT NULL DEFAULT 0, IsFirst TINYINT(1) NOT NULL DEFAULT 0, IsArea TINYINT(1) NOT NULL DEFAULT 0,
  TempCardStartTime DATETIME, TempCardEndTime DATETIME, CustomID INT NOT NULL DEFAULT 0, Deactivate TINYINT(1) NOT NULL DEFAULT 0,
  DeactivateDays INT NOT NULL DEFAULT 0, LastCardEVTime DATETIME);
CREATE TABLE Basic_IssueCard (AutoID INT AUTO_INCREMENT PRIMARY KEY, CreateCardTime DATETIME, Foregift DECIMAL(18,2), Charge DECIMAL(18,2),
  PersonnelID INT, CardZN VARCHAR(20), CardID VARCHAR(20), CardNO VARCHAR(30), CardHex VARCHAR(20), OPName VARCHAR(50), OPWorkID INT);
CREATE TABLE Basic_Address (AddressID INT AUTO_INCREMENT PRIMARY KEY, AddressName VARCHAR(100));

-- Parking: areas, car types, lines, controllers, dots, gates, events
CREATE TABLE Park_Area (AreaID INT AUTO_INCREMENT PRIMARY KEY, SeatNum INT NOT NULL DEFAULT 0, AreaENGName VARCHAR(50), AreaCHSName VARCHAR(50),
  AreaCHTName VARCHAR(50));
-- pricehourN is the fee for a stay of N started hours; a stay of whole days costs pricehour24 a day.
CREATE TABLE Park_CarTypes (cartypeid INT AUTO_INCREMENT PRIMARY KEY, cartypecode VARCHAR(20), CarTypeENGName VARCHAR(50),
  CarTypeCHSName VARCHAR(50), CarTypeCHTName VARCHAR(50),
  pricehour1 DECIMAL(18,2) NOT NULL DEFAULT 0, pricehour2 DECIMAL(18,2) NOT NULL DEFAULT 0, pricehour3 DECIMAL(18,2) NOT NULL DEFAULT 0,
  pricehour4 DECIMAL(18,2) NOT NULL DEFAULT 0, pricehour5 DECIMAL(18,2) NOT NULL DEFAULT 0, pricehour6 DECIMAL(18,2) NOT NULL DEFAULT 0,
  pricehour7 DECIMAL(18,2) NOT NULL DEFAULT 0, pricehour8 DECIMAL(18,2) NOT NULL DEFAULT 0, pricehour9 DECIMAL(18,2) NOT NULL DEFAULT 0,
  pricehour10 DECIMAL(18,2) NOT NULL DEFAULT 0, pricehour11 DECIMAL(18,2) NOT NULL DEFAULT 0, pricehour12 DECIMAL(18,2) NOT NULL DEFAULT 0,
  pricehour13 DECIMAL(18,2) NOT NULL DEFAULT 0, pricehour14 DECIMAL(18,2) NOT NULL DEFAULT 0, pricehour15 DECIMAL(18,2) NOT NULL DEFAULT 0,
  pricehour16 DECIMAL(18,2) NOT NULL DEFAULT 0, pricehour17 DECIMAL(18,2) NOT NULL DEFAULT 0, pricehour18 DECIMAL(18,2) NOT NULL DEFAULT 0,
  pricehour19 DECIMAL(18,2) NOT NULL DEFAULT 0, pricehour20 DECIMAL(18,2) NOT NULL DEFAULT 0, pricehour21 DECIMAL(18,2) NOT NULL DEFAULT 0,
  pricehour22 DECIMAL(18,2) NOT NULL DEFAULT 0, pricehour23 DECIMAL(18,2) NOT NULL DEFAULT 0, pricehour24 DECIMAL(18,2) NOT NULL DEFAULT 0,
  monthprice DECIMAL(18,2) NOT NULL DEFAULT 0);
CREATE TABLE Park_Lines (LineID INT NOT NULL PRIMARY KEY, LineName VARCHAR(50), LineType INT NOT NULL DEFAULT 0, LocalName VARCHAR(100),
  LocalIP VARCHAR(50) DEFAULT '0.0.0.0', LocalPort INT NOT NULL DEFAULT 0, PeerIP VARCHAR(50) DEFAULT '0.0.0.0', PeerPort INT NOT NULL DEFAULT 0,
  Macaddress VARCHAR(50), WorkMode INT NOT NULL DEFAULT 0, Connected TINYINT(1) NOT NULL DEFAULT 0);
CREATE TABLE Park_Controllers (LineID INT NOT NULL, DeviceID INT NOT NULL, DeviceName VARCHAR(50), AddressID INT NOT NULL DEFAULT 0,
  Model VARCHAR(50), Version VARCHAR(50), Connected TINYINT(1) NOT NULL DEFAULT 0, CommState INT NOT NULL DEFAULT 0,
  PRIMARY KEY (LineID, DeviceID));
CREATE TABLE Park_Dots (LineID INT NOT NULL DEFAULT 0, DeviceID INT NOT NULL DEFAULT 0, DotID INT NOT NULL DEFAULT 0, DotName VARCHAR(50) DEFAULT '',
  dottype INT NOT NULL DEFAULT 0, dotst INT NOT NULL DEFAULT 0, sthand TINYINT(1) NOT NULL DEFAULT 0, dotin TINYINT(1) NOT NULL DEFAULT 0,
  stalarm TINYINT(1) NOT NULL DEFAULT 0, sttime DATETIME, PRIMARY KEY (LineID, DeviceID, DotID));
CREATE TABLE Park_Gates (GateID INT AUTO_INCREMENT PRIMARY KEY, GateName VARCHAR(50), GateType INT NOT NULL DEFAULT 0, MacAddress VARCHAR(50),
  LPRIP VARCHAR(50), LPRPort INT NOT NULL DEFAULT 0, LocalName VARCHAR(100), Connected TINYINT(1) NOT NULL DEFAULT 0,
  DZPanelIP VARCHAR(50), DZPanelPort INT NOT NULL DEFAULT 0, DZGateState INT NOT NULL DEFAULT 0, DZSensorState INT NOT NULL DEFAULT 0,
  DZPanelLock INT NOT NULL DEFAULT 0, DZPanelOnline INT NOT NULL DEFAULT 0, EnterArea INT NOT NULL DEFAULT 0, ExitArea INT NOT NULL DEFAULT 0);
CREATE TABLE Park_EventCode (EVCode INT NOT NULL PRIMARY KEY, EVType INT NOT NULL DEFAULT 0, EVENGName VARCHAR(100), EVCHSName VARCHAR(100),
  EVCHTName VARCHAR(100));

-- Parking security groups
CREATE TABLE Park_SecurityGroup (SecurityGroupID INT AUTO_INCREMENT PRIMARY KEY, SecurityGroupName VARCHAR(50), OrderID INT NOT NULL DEFAULT 0);
CREATE TABLE Park_SecurityGroupDetail (SecurityGroupID INT NOT NULL, LineID INT NOT NULL DEFAULT 0, DeviceID INT NOT NULL DEFAULT 0,
  DotID INT NOT NULL DEFAULT 0, ParkATG INT NOT NULL DEFAULT 0, GateID INT NOT NULL DEFAULT 0);
CREATE TABLE Park_ParkATGName (LineID INT NOT NULL, DeviceID INT NOT NULL, DotID INT NOT NULL, ParkATG INT NOT NULL, ParkATGName VARCHAR(50),
  PRIMARY KEY (LineID, DeviceID, DotID, ParkATG));
CREATE TABLE Park_PersonnelSecurityGroup (PersonnelID INT NOT NULL, SecurityGroupID INT NOT NULL, PRIMARY KEY (PersonnelID, SecurityGroupID));
CREATE TABLE Park_DepartmentSecurityGroup (DeptID INT NOT NULL, SecurityGroupID INT NOT NULL, PRIMARY KEY (DeptID, SecurityGroupID));

-- Parking cards, cars, records and charges
CREATE TABLE Park_CardList (PersonnelID INT NOT NULL PRIMARY KEY, cardtype INT NOT NULL DEFAULT 0, expirydate DATETIME,
  autoexit TINYINT(1) NOT NULL DEFAULT 0, areaid INT NOT NULL DEFAULT 0, seat VARCHAR(50), cartypeid INT NOT NULL DEFAULT 0,
  carnum VARCHAR(20), carcolor VARCHAR(20), hasCarPhoto TINYINT(1) NOT NULL DEFAULT 0, balance DECIMAL(18,2) NOT NULL DEFAULT 0,
  inorout TINYINT(1) NOT NULL DEFAULT 0, intime DATETIME, cash DECIMAL(18,2) NOT NULL DEFAULT 0, factcash DECIMAL(18,2) NOT NULL DEFAULT 0,
  visitcompany VARCHAR(100), Lastcashtime DATETIME);
CREATE TABLE Park_CarPhoto (PersonnelID INT NOT NULL PRIMARY KEY, CarPhoto LONGBLOB);
CREATE TABLE Park_Transit (AutoID INT AUTO_INCREMENT PRIMARY KEY, inorout TINYINT(1) NOT NULL DEFAULT 0, inautoid INT NOT NULL DEFAULT 0,
  PersonnelID INT NOT NULL DEFAULT 0, CardZN VARCHAR(20), CardID VARCHAR(20), CardNO VARCHAR(30), CardHex VARCHAR(20),
  cardtype INT NOT NULL DEFAULT 0, cartypeid INT NOT NULL DEFAULT 0, EVTime DATETIME, LineID INT NOT NULL DEFAULT 0,
  DeviceID INT NOT NULL DEFAULT 0, evttext VARCHAR(200), opname VARCHAR(50), opworkid INT NOT NULL DEFAULT 0, staytime INT NOT NULL DEFAULT 0,
  cash DECIMAL(18,2) NOT NULL DEFAULT 0, factcash DECIMAL(18,2) NOT NULL DEFAULT 0, carnum VARCHAR(20), visitcompany VARCHAR(100), photo LONGBLOB);
CREATE TABLE Park_TransCard (AutoID INT AUTO_INCREMENT PRIMARY KEY, EVTime DATETIME, LineID INT NOT NULL DEFAULT 0, DeviceID INT NOT NULL DEFAULT 0,
  DotID INT NOT NULL DEFAULT 0, PersonnelID INT NOT NULL DEFAULT 0, CardZN VARCHAR(20), CardID VARCHAR(20), CardNO VARCHAR(30),
  CardHex VARCHAR(20), EVCode INT NOT NULL DEFAULT 0, Photo LONGBLOB);
CREATE TABLE Park_TransEvent (AutoID INT AUTO_INCREMENT PRIMARY KEY, EVTime DATETIME, LineID INT NOT NULL DEFAULT 0, DeviceID INT NOT NULL DEFAULT 0,
  DotID INT NOT NULL DEFAULT 0, EVCode INT NOT NULL DEFAULT 0);
CREATE TABLE Park_TransArea (AutoID INT AUTO_INCREMENT PRIMARY KEY, EVTime DATETIME, LineID INT NOT NULL DEFAULT 0, DeviceID INT NOT NULL DEFAULT 0,
  DotID INT NOT NULL DEFAULT 0, PersonnelID INT NOT NULL DEFAULT 0, CardZN VARCHAR(20), CardID VARCHAR(20), CardNO VARCHAR(30),
  CardHex VARCHAR(20), EVCode INT NOT NULL DEFAULT 0, EnterArea INT NOT NULL DEFAULT 0, ExitArea INT NOT NULL DEFAULT 0);
-- One row per car stay seen by the plate readers: in fields when it enters, out fields when it leaves.
CREATE TABLE Park_CarNumbers (CarNumberID INT AUTO_INCREMENT PRIMARY KEY, CardNO VARCHAR(30), cardtype INT NOT NULL DEFAULT 0,
  areaid INT NOT NULL DEFAULT 0, PersonnelID INT NOT NULL DEFAULT 0, intime DATETIME, ingateid INT NOT NULL DEFAULT 0,
  inlineid INT NOT NULL DEFAULT 0, inDeviceID INT NOT NULL DEFAULT 0, indotid INT NOT NULL DEFAULT 0, intext VARCHAR(200),
  indo TINYINT(1) NOT NULL DEFAULT 0, outtime DATETIME, outgateid INT NOT NULL DEFAULT 0, outlineid INT NOT NULL DEFAULT 0,
  outDeviceID INT NOT NULL DEFAULT 0, outdotid INT NOT NULL DEFAULT 0, outtext VARCHAR(200), outdo TINYINT(1) NOT NULL DEFAULT 0,
  cash DECIMAL(18,2) NOT NULL DEFAULT 0, factcash DECIMAL(18,2) NOT NULL DEFAULT 0, cartypeid INT NOT NULL DEFAULT 0, carnum VARCHAR(20),
  carcolor VARCHAR(20), notes VARCHAR(200), inPhoto LONGBLOB, outPhoto LONGBLOB);
-- Each plate read at a gate.
CREATE TABLE Park_CarPlateLog (AutoID INT AUTO_INCREMENT PRIMARY KEY, EVTime DATETIME, GateID INT NOT NULL DEFAULT 0, CarNum VARCHAR(20),
  carcolor VARCHAR(20), platecolor VARCHAR(20));
CREATE TABLE Park_BarCodes (BarCodeID INT AUTO_INCREMENT PRIMARY KEY, CardNO VARCHAR(30), cardtype INT NOT NULL DEFAULT 0,
  areaid INT NOT NULL DEFAULT 1, intime DATETIME, outtime DATETIME, cash DECIMAL(18,2) NOT NULL DEFAULT 0,
  factcash DECIMAL(18,2) NOT NULL DEFAULT 0, cartypeid INT NOT NULL DEFAULT 0, carnum VARCHAR(20), carcolor VARCHAR(20), notes VARCHAR(200));
CREATE TABLE Park_Mcash (AutoID INT AUTO_INCREMENT PRIMARY KEY, EVTime DATETIME, PersonnelID INT NOT NULL DEFAULT 0, CardZN VARCHAR(20),
  CardID VARCHAR(20), CardNO VARCHAR(30), CardHex VARCHAR(20), cash DECIMAL(18,2) NOT NULL DEFAULT 0, buydays INT NOT NULL DEFAULT 0,
  buydatefrom DATETIME, buydateto DATETIME, notes VARCHAR(200), opname VARCHAR(50), OPWorkID INT NOT NULL DEFAULT 0);
-- Reserved parking of a person's car for a time window.
CREATE TABLE Park_PresetPark (PersonnelID INT NOT NULL, CarNo VARCHAR(20) NOT NULL, BeginTime DATETIME, EndTime DATETIME,
  PRIMARY KEY (PersonnelID, CarNo));

-- Views
CREATE VIEW V_WS_PersonnelCard AS
SELECT p.PersonnelID, p.DeptID, d.DeptCode, d.DeptName, p.GroupID, g.GroupName, p.PersonnelCode, p.LastName, p.PersonnelName, p.Sex,
  p.IDCard, p.Birthday, p.Marriage, p.Nativeplace, p.Nation, p.AccessionDate, p.DimissionDate, p.Duty, p.Diploma, p.School,
  p.Speciality, p.Address, p.Phone, p.Email, p.Remark, p.FloorNumber, p.HasPhoto, p.IsDelete, p.IsLose, p.IsStop, p.IsVisitor,
  p.MeetingPerson, p.Purpose, p.Balance, ph.PersonnelPhoto, c.CardZN, c.CardID, c.CardNO, c.CardHex,
  c.CreateCardTime, c.EndTime, c.EndTime AS stoptime, c.AreaID, a.AreaCHSName, a.AreaENGName, c.CardPINID, c.CardPIN, c.IsTemp,
  c.IsSpecial, c.IsFirst, c.IsArea, c.TempCardStartTime, c.TempCardEndTime, c.CustomID, c.Deactivate, c.DeactivateDays,
  c.LastCardEVTime, cl.cardtype, cl.expirydate, cl.seat, cl.cartypeid, ct.CarTypeCHSName, cl.carnum,
  cl.carcolor, cl.inorout AS InOrOut, cl.cash AS Cash, cl.factcash AS FactCash, cp.CarPhoto
FROM Basic_Personnel p
LEFT JOIN Basic_Department d ON d.DeptID = p.DeptID
LEFT JOIN Basic_Groups g ON g.GroupID = p.GroupID
LEFT JOIN Basic_PersonnelPhoto ph ON ph.PersonnelID = p.PersonnelID
LEFT JOIN Basic_Cards c ON c.PersonnelID = p.PersonnelID
LEFT JOIN Park_Area a ON a.AreaID = c.AreaID
LEFT JOIN Park_CardList cl ON cl.PersonnelID = p.PersonnelID
LEFT JOIN Park_CarTypes ct ON ct.cartypeid = cl.cartypeid
LEFT JOIN Park_CarPhoto cp ON cp.PersonnelID = p.PersonnelID;

CREATE VIEW V_WEB_Access_PersonnelCardAll AS SELECT * FROM V_WS_PersonnelCard WHERE CardNO IS NOT NULL;

CREATE VIEW V_WS_Access_Dots AS
SELECT t.LineID, l.LineName, t.DeviceID, t.DeviceID AS DpuID, c.DeviceName, t.DotID, t.DotName, t.dottype AS DotType, t.dotst AS DotST,
  t.sthand AS STHand, t.dotin AS DotIn, t.stalarm AS StAlarm, t.sttime AS StTime
FROM Park_Dots t
LEFT JOIN Park_Lines l ON l.LineID = t.LineID
LEFT JOIN Park_Controllers c ON c.LineID = t.LineID AND c.DeviceID = t.DeviceID;

DELIMITER //

-- Helpers
CREATE FUNCTION fn_WS_DeptUnder(Dept INT, Root INT, IncludeSub TINYINT(1)) RETURNS TINYINT(1) READS SQL DATA
BEGIN
  DECLARE n INT DEFAULT 0;
  WHILE Dept IS NOT NULL AND Dept > 0 AND n < 100 DO
    IF Dept = Root THEN RETURN 1; END IF;
    IF NOT IncludeSub THEN RETURN 0; END IF;
    SET Dept = (SELECT d.ParentDeptID FROM Basic_Department d WHERE d.DeptID = Dept);
    SET n = n + 1;
  END WHILE;
  RETURN 0;
END //

CREATE FUNCTION fn_WS_CardTypeName(CardType INT) RETURNS VARCHAR(20) DETERMINISTIC
  RETURN ELT(CardType + 1, '临时卡', '月卡', '年卡', '储值卡', '免费卡', '固定卡', '白名单车', '黑名单车') //

CREATE FUNCTION fn_WS_ParkFee(CarTypeID INT, StartTime DATETIME, EndTime DATETIME) RETURNS DECIMAL(18,2) READS SQL DATA
BEGIN
  DECLARE hours INT DEFAULT CEILING(TIMESTAMPDIFF(SECOND, StartTime, EndTime) / 3600);
  DECLARE fee DECIMAL(18,2);
  IF hours IS NULL OR hours <= 0 THEN RETURN 0; END IF;
  SELECT (hours DIV 24) * t.pricehour24 + IF(hours MOD 24 = 0, 0, CAST(ELT(hours MOD 24, t.pricehour1, t.pricehour2, t.pricehour3,
      t.pricehour4, t.pricehour5, t.pricehour6, t.pricehour7, t.pricehour8, t.pricehour9, t.pricehour10, t.pricehour11, t.pricehour12,
      t.pricehour13, t.pricehour14, t.pricehour15, t.pricehour16, t.pricehour17, t.pricehour18, t.pricehour19, t.pricehour20,
      t.pricehour21, t.pricehour22, t.pricehour23) AS DECIMAL(18,2)))
    INTO fee FROM Park_CarTypes t WHERE t.cartypeid = CarTypeID;
  RETURN IFNULL(fee, 0);
END //

-- Operator check, rights, log and shifts
CREATE PROCEDURE proc_WS_GetValidationData()
BEGIN
  SELECT o.OPName, o.Password, b.GroupName FROM Basic_Operators o
  LEFT JOIN Basic_OperatorsBelongto b ON b.OPName = o.OPName;
END //

CREATE PROCEDURE proc_WS_OperatorsDeptRight(IN OPName VARCHAR(50))
BEGIN
  SELECT r.DeptID FROM Basic_OperatorsDeptRight r WHERE r.OPName = OPName;
  SELECT p.PersonnelID, p.DeptID FROM Basic_Personnel p
  JOIN Basic_OperatorsDeptRight r ON r.DeptID = p.DeptID AND r.OPName = OPName;
END //

CREATE PROCEDURE proc_WS_OperatorsSecurityRight(IN OPName VARCHAR(50))
BEGIN
  SELECT r.SecurityGroupID FROM Basic_OperatorsParkSecurityRight r WHERE r.OPName = OPName;
END //

CREATE PROCEDURE proc_WS_OperatorsParkingRight(IN OPName VARCHAR(50))
BEGIN
  SELECT r.LineID, r.DeviceID, r.DeviceID AS DpuID, r.DotID FROM Basic_OperatorsParkingRight r WHERE r.OPName = OPName;
END //

CREATE PROCEDURE mp_WS_OperatorLog(IN Opname VARCHAR(50), IN LogEvent VARCHAR(500), IN LineID INT, IN DpuID INT, IN DotID INT,
  IN HostName VARCHAR(100))
BEGIN
  INSERT INTO Basic_OperationLog (Opname, LogTime, LogEvent, LineID, DeviceID, DotID, Hostname)
  VALUES (Opname, NOW(), LogEvent, LineID, DpuID, DotID, HostName);
  SELECT LAST_INSERT_ID() AS AutoID;
END //

-- Type 0/1: log in (starts a shift), 2: log out (ends the open shift of that operator and host).
CREATE PROCEDURE proc_WS_UserLoginOrOut(IN OPName VARCHAR(50), IN HostName VARCHAR(100), IN Type INT)
BEGIN
  IF Type = 2 THEN
    UPDATE Basic_OperatorWorkList w SET w.offtime = NOW()
    WHERE w.OPName = OPName AND w.HostName = HostName AND w.offtime IS NULL;
  ELSE
    INSERT INTO Basic_OperatorWorkList (OPName, HostName, ontime) VALUES (OPName, HostName, NOW());
  END IF;
  SELECT w.OPWorkID, w.OPName, w.HostName, w.ontime, w.offtime FROM Basic_OperatorWorkList w
  WHERE w.OPName = OPName AND w.HostName = HostName ORDER BY w.OPWorkID DESC LIMIT 1;
END //

-- Departments
CREATE PROCEDURE proc_WS_GetDepartments(IN DeptID INT)
BEGIN
  SELECT d.DeptID, d.DeptCode, d.DeptName, d.Director, d.ParentDeptID, pd.DeptCode AS ParentDeptCode, pd.DeptName AS ParentDeptName,
    (SELECT COUNT(*) FROM Basic_Personnel p WHERE p.DeptID = d.DeptID) AS PersonNum, d.Remark
  FROM Basic_Department d LEFT JOIN Basic_Department pd ON pd.DeptID = d.ParentDeptID
  WHERE DeptID <= 0 OR d.DeptID = DeptID ORDER BY d.DeptID;
END //

-- Type 1: add (at the top level), 2: rename, 3: delete. rtn 0 done, -1 no such department, -2 unknown
-- type, -4 has sub-departments, -5 name taken.
CREATE PROCEDURE proc_WS_DepartmentOperations(IN Type INT, IN DeptID INT, IN DeptName VARCHAR(100), IN rtn INT)
BEGIN
  SET rtn = 0;
  IF Type = 1 THEN
    IF EXISTS (SELECT 1 FROM Basic_Department d WHERE d.DeptName = DeptName) THEN SET rtn = -5;
    ELSE
      INSERT INTO Basic_Department (DeptName, ParentDeptID) VALUES (DeptName, 0);
      SET DeptID = LAST_INSERT_ID();
    END IF;
  ELSEIF Type = 2 OR Type = 3 THEN
    IF NOT EXISTS (SELECT 1 FROM Basic_Department d WHERE d.DeptID = DeptID) THEN SET rtn = -1;
    ELSEIF Type = 2 AND EXISTS (SELECT 1 FROM Basic_Department d WHERE d.DeptName = DeptName AND d.DeptID <> DeptID) THEN SET rtn = -5;
    ELSEIF Type = 2 THEN
      UPDATE Basic_Department d SET d.DeptName = DeptName WHERE d.DeptID = DeptID;
      UPDATE Basic_Department d SET d.ParentDeptName = DeptName WHERE d.ParentDeptID = DeptID;
    ELSEIF EXISTS (SELECT 1 FROM Basic_Department d WHERE d.ParentDeptID = DeptID) THEN SET rtn = -4;
    ELSE
      DELETE FROM Park_DepartmentSecurityGroup WHERE Park_DepartmentSecurityGroup.DeptID = DeptID;
      DELETE FROM Basic_Department WHERE Basic_Department.DeptID = DeptID;
    END IF;
  ELSE
    SET rtn = -2;
  END IF;
  SELECT rtn AS rtn, DeptID AS DeptID;
END //

-- Personnel
CREATE PROCEDURE proc_WS_PersonnalInfos(IN PersonnalID INT, IN DeptID INT, IN IncludeSubDept TINYINT(1))
BEGIN
  SELECT v.PersonnelID, v.DeptID, v.DeptName, v.GroupID, v.GroupName, v.PersonnelCode, v.LastName, v.PersonnelName, v.Sex, v.IDCard,
    v.Birthday, v.Marriage, v.Nativeplace, v.Nation, v.AccessionDate, v.DimissionDate, v.Duty, v.Diploma, v.School, v.Speciality,
    v.Address, v.Phone, v.Email, v.Remark, v.FloorNumber, v.HasPhoto, v.PersonnelPhoto, v.IsLose, v.IsStop, v.Balance
  FROM V_WS_PersonnelCard v
  WHERE (PersonnalID <= 0 OR v.PersonnelID = PersonnalID) AND (DeptID <= 0 OR fn_WS_DeptUnder(v.DeptID, DeptID, IncludeSubDept))
  ORDER BY v.PersonnelID;
END //

-- Type 1: add, 2: edit. rtn 0 done, -1 code taken, -2 no such person, -3 unknown type; PersonnelID
-- is the person written.
CREATE PROCEDURE proc_WS_PersonOperations(IN Type INT, IN PersonnalID INT, IN DeptID INT, IN GroupID INT, IN LastName VARCHAR(50),
  IN FirstName VARCHAR(50), IN PersonnalCode VARCHAR(50), IN Gender VARCHAR(10), IN IDCard VARCHAR(50), IN Birthday DATETIME,
  IN Marriage TINYINT(1), IN Nativeplace VARCHAR(100), IN Nation VARCHAR(50), IN AccessionDate DATETIME, IN DimissionDate DATETIME,
  IN Duty VARCHAR(50), IN Diploma VARCHAR(50), IN School VARCHAR(100), IN Speciality VARCHAR(100), IN Address VARCHAR(200),
  IN Phone VARCHAR(50), IN Email VARCHAR(100), IN Remark VARCHAR(200), IN FloorNumber INT, IN HasPhoto TINYINT(1),
  IN IsLose TINYINT(1), IN IsStop TINYINT(1), IN IsVisitor TINYINT(1), IN MeetingPerson VARCHAR(50), IN Purpose VARCHAR(200))
BEGIN
  DECLARE rtn INT DEFAULT 0;
  IF Type = 2 AND NOT EXISTS (SELECT 1 FROM Basic_Personnel p WHERE p.PersonnelID = PersonnalID) THEN SET rtn = -2;
  ELSEIF Type NOT IN (1, 2) THEN SET rtn = -3;
  ELSEIF IFNULL(PersonnalCode, '') <> '' AND EXISTS (SELECT 1 FROM Basic_Personnel p
      WHERE p.PersonnelCode = PersonnalCode AND (Type = 1 OR p.PersonnelID <> PersonnalID)) THEN SET rtn = -1;
  ELSEIF Type = 1 THEN
    INSERT INTO Basic_Personnel (DeptID, GroupID, LastName, PersonnelName, PersonnelCode, Sex, IDCard, Birthday, Marriage, Nativeplace,
      Nation, AccessionDate, DimissionDate, Duty, Diploma, School, Speciality, Address, Phone, Email, Remark, FloorNumber, HasPhoto,
      IsLose, IsStop, IsVisitor, MeetingPerson, Purpose, CreateDate)
    VALUES (DeptID, GroupID, LastName, FirstName, PersonnalCode, Gender, IDCard, Birthday, Marriage, Nativeplace, Nation, AccessionDate,
      DimissionDate, Duty, Diploma, School, Speciality, Address, Phone, Email, Remark, FloorNumber, HasPhoto, IsLose, IsStop, IsVisitor,
      MeetingPerson, Purpose, NOW());
    SET PersonnalID = LAST_INSERT_ID();
  ELSE
    UPDATE Basic_Personnel p SET p.DeptID = DeptID, p.GroupID = GroupID, p.LastName = LastName, p.PersonnelName = FirstName,
      p.PersonnelCode = PersonnalCode, p.Sex = Gender, p.IDCard = IDCard, p.Birthday = Birthday, p.Marriage = Marriage,
      p.Nativeplace = Nativeplace, p.Nation = Nation, p.AccessionDate = AccessionDate, p.DimissionDate = DimissionDate, p.Duty = Duty,
      p.Diploma = Diploma, p.School = School, p.Speciality = Speciality, p.Address = Address, p.Phone = Phone, p.Email = Email,
      p.Remark = Remark, p.FloorNumber = FloorNumber, p.HasPhoto = HasPhoto, p.UpdateDate = NOW()
    WHERE p.PersonnelID = PersonnalID;
  END IF;
  SELECT rtn AS rtn, PersonnalID AS PersonnelID;
END //

-- rtn 0 done, -1 no such person.
CREATE PROCEDURE proc_WS_DeletePersonInfo(IN PersonnalID INT)
BEGIN
  DECLARE rtn INT DEFAULT 0;
  IF NOT EXISTS (SELECT 1 FROM Basic_Personnel p WHERE p.PersonnelID = PersonnalID) THEN SET rtn = -1;
  ELSE
    DELETE FROM Park_PersonnelSecurityGroup WHERE Park_PersonnelSecurityGroup.PersonnelID = PersonnalID;
    DELETE FROM Park_CardList WHERE Park_CardList.PersonnelID = PersonnalID;
    DELETE FROM Park_CarPhoto WHERE Park_CarPhoto.PersonnelID = PersonnalID;
    DELETE FROM Basic_Cards WHERE Basic_Cards.PersonnelID = PersonnalID;
    DELETE FROM Basic_PersonnelPhoto WHERE Basic_PersonnelPhoto.PersonnelID = PersonnalID;
    DELETE FROM Basic_Personnel WHERE Basic_Personnel.PersonnelID = PersonnalID;
  END IF;
  SELECT rtn AS rtn;
END //

CREATE PROCEDURE mp_WEB_OperatePersonPicture(IN PersonnelID INT, IN PersonnelPhoto LONGBLOB)
BEGIN
  REPLACE INTO Basic_PersonnelPhoto (PersonnelID, PersonnelPhoto) VALUES (PersonnelID, PersonnelPhoto);
  UPDATE Basic_Personnel p SET p.HasPhoto = 1 WHERE p.PersonnelID = PersonnelID;
  SELECT 0 AS rtn;
END //

CREATE PROCEDURE mp_WS_OperatePersonPicture(IN PersonnelID INT, IN PersonnelPhoto LONGBLOB)
BEGIN
  CALL mp_WEB_OperatePersonPicture(PersonnelID, PersonnelPhoto);
END //

-- Cards
CREATE PROCEDURE proc_WS_GetPersonCardInfos(IN StartPersonnalID INT, IN EndPersonnalID INT)
BEGIN
  SELECT v.* FROM V_WS_PersonnelCard v WHERE v.PersonnelID BETWEEN StartPersonnalID AND EndPersonnalID ORDER BY v.PersonnelID;
END //

CREATE PROCEDURE proc_WS_PersonnaleCardInfosByDeptID(IN DeptID INT, IN IncludeSubDept TINYINT(1))
BEGIN
  SELECT v.* FROM V_WS_PersonnelCard v WHERE DeptID <= 0 OR fn_WS_DeptUnder(v.DeptID, DeptID, IncludeSubDept) ORDER BY v.PersonnelID;
END //

CREATE PROCEDURE proc_WS_GetPersonCardInfosByPersonnelCode(IN PersonnelCode VARCHAR(50))
BEGIN
  SELECT v.* FROM V_WS_PersonnelCard v WHERE v.PersonnelCode = PersonnelCode;
END //

CREATE PROCEDURE proc_WS_GetCardStatus(IN CardNO VARCHAR(30))
BEGIN
  SELECT p.PersonnelID, c.CardNO, p.IsDelete, p.IsLose, p.IsStop FROM Basic_Cards c
  JOIN Basic_Personnel p ON p.PersonnelID = c.PersonnelID WHERE c.CardNO = CardNO;
END //

-- Type 1: issue, 2: change. rtn 0 done, -1 no such person, -2 card held by another person, -3 the
-- person already holds another card, -5 unknown type.
CREATE PROCEDURE proc_WS_EditPersonnalCardOperations(IN Type INT, IN PersonnalID INT, IN CardNo VARCHAR(30), IN CardHex VARCHAR(20),
  IN CardZN VARCHAR(20), IN CardID VARCHAR(20), IN EndTime DATETIME, IN AreaID INT, IN Deactivate TINYINT(1), IN DeactivateDays INT,
  IN LastCardEVTime DATETIME, IN Foregift DECIMAL(18,2), IN Charge DECIMAL(18,2), IN Cardtype INT, IN Seat VARCHAR(50),
  IN CarTypeID INT, IN CarNum VARCHAR(20), IN CarColor VARCHAR(20), IN HasCarPhoto TINYINT(1), IN HostName VARCHAR(100))
BEGIN
  DECLARE rtn INT DEFAULT 0;
  IF Type NOT IN (1, 2) THEN SET rtn = -5;
  ELSEIF NOT EXISTS (SELECT 1 FROM Basic_Personnel p WHERE p.PersonnelID = PersonnalID) THEN SET rtn = -1;
  ELSEIF EXISTS (SELECT 1 FROM Basic_Cards c WHERE c.CardNO = CardNo AND c.PersonnelID <> PersonnalID) THEN SET rtn = -2;
  ELSEIF Type = 1 AND EXISTS (SELECT 1 FROM Basic_Cards c WHERE c.PersonnelID = PersonnalID AND c.CardNO <> CardNo) THEN SET rtn = -3;
  ELSE
    IF Type = 1 THEN
      INSERT INTO Basic_IssueCard (CreateCardTime, Foregift, Charge, PersonnelID, CardZN, CardID, CardNO, CardHex)
      VALUES (NOW(), Foregift, Charge, PersonnalID, CardZN, CardID, CardNo, CardHex);
    END IF;
    INSERT INTO Basic_Cards (PersonnelID, CardZN, CardID, CardNO, CardHex, CreateCardTime, EndTime, AreaID, Deactivate, DeactivateDays,
      LastCardEVTime)
    VALUES (PersonnalID, CardZN, CardID, CardNo, CardHex, NOW(), EndTime, AreaID, Deactivate, DeactivateDays, LastCardEVTime)
    ON DUPLICATE KEY UPDATE CardZN = VALUES(CardZN), CardID = VALUES(CardID), CardNO = VALUES(CardNO), CardHex = VALUES(CardHex),
      UpdateCardTime = NOW(), EndTime = VALUES(EndTime), AreaID = VALUES(AreaID), Deactivate = VALUES(Deactivate),
      DeactivateDays = VALUES(DeactivateDays), LastCardEVTime = VALUES(LastCardEVTime);
    INSERT INTO Park_CardList (PersonnelID, cardtype, expirydate, areaid, seat, cartypeid, carnum, carcolor, hasCarPhoto)
    VALUES (PersonnalID, Cardtype, EndTime, AreaID, Seat, CarTypeID, CarNum, CarColor, HasCarPhoto)
    ON DUPLICATE KEY UPDATE cardtype = VALUES(cardtype), expirydate = VALUES(expirydate), areaid = VALUES(areaid), seat = VALUES(seat),
      cartypeid = VALUES(cartypeid), carnum = VALUES(carnum), carcolor = VALUES(carcolor), hasCarPhoto = VALUES(hasCarPhoto);
  END IF;
  SELECT rtn AS rtn;
END //

-- Type 3: delete the card, 4: lost, 5: found, 6: activate, 7: stop. rtn 0 done, -1 the person has
-- no card, -2 unknown type.
CREATE PROCEDURE proc_WS_PersonnalCardOperations(IN Type INT, IN PersonnalID INT)
BEGIN
  DECLARE rtn INT DEFAULT 0;
  IF Type NOT IN (3, 4, 5, 6, 7) THEN SET rtn = -2;
  ELSEIF NOT EXISTS (SELECT 1 FROM Basic_Cards c WHERE c.PersonnelID = PersonnalID) THEN SET rtn = -1;
  ELSEIF Type = 3 THEN
    DELETE FROM Park_CardList WHERE Park_CardList.PersonnelID = PersonnalID;
    DELETE FROM Basic_Cards WHERE Basic_Cards.PersonnelID = PersonnalID;
  ELSE
    UPDATE Basic_Personnel p SET p.IsLose = IF(Type IN (4, 5), Type = 4, p.IsLose), p.IsStop = IF(Type IN (6, 7), Type = 7, p.IsStop)
    WHERE p.PersonnelID = PersonnalID;
  END IF;
  SELECT rtn AS rtn;
END //

-- Security groups
CREATE PROCEDURE proc_WS_SecurityGroupDetails(IN SecurityGroupID INT)
BEGIN
  SELECT g.SecurityGroupID, g.SecurityGroupName, d.LineID, l.LineName, d.DeviceID, c.DeviceName, d.DotID, t.DotName, d.ParkATG,
    a.ParkATGName, d.GateID, gt.GateName
  FROM Park_SecurityGroup g
  LEFT JOIN Park_SecurityGroupDetail d ON d.SecurityGroupID = g.SecurityGroupID
  LEFT JOIN Park_Lines l ON l.LineID = d.LineID
  LEFT JOIN Park_Controllers c ON c.LineID = d.LineID AND c.DeviceID = d.DeviceID
  LEFT JOIN Park_Dots t ON t.LineID = d.LineID AND t.DeviceID = d.DeviceID AND t.DotID = d.DotID
  LEFT JOIN Park_ParkATGName a ON a.LineID = d.LineID AND a.DeviceID = d.DeviceID AND a.DotID = d.DotID AND a.ParkATG = d.ParkATG
  LEFT JOIN Park_Gates gt ON gt.GateID = d.GateID
  WHERE SecurityGroupID <= 0 OR g.SecurityGroupID = SecurityGroupID ORDER BY g.SecurityGroupID;
END //

CREATE PROCEDURE proc_WS_SecurityGroupDetailsForDownLoad(IN SecurityGroupID INT)
BEGIN
  SELECT DISTINCT d.LineID, d.DeviceID FROM Park_SecurityGroupDetail d WHERE d.SecurityGroupID = SecurityGroupID;
END //

-- OperateType 1: add, 2: rename, 3: delete. error 0 done, -1 name taken, -2 no such group or in use.
CREATE PROCEDURE proc_WS_EditAccessSecurityGroup(IN OperateType INT, IN SecurityGroupID INT, IN SecurityGroupName VARCHAR(50))
BEGIN
  DECLARE error INT DEFAULT 0;
  IF OperateType = 1 THEN
    IF EXISTS (SELECT 1 FROM Park_SecurityGroup g WHERE g.SecurityGroupName = SecurityGroupName) THEN SET error = -1;
    ELSE
      INSERT INTO Park_SecurityGroup (SecurityGroupName) VALUES (SecurityGroupName);
      SET SecurityGroupID = LAST_INSERT_ID();
    END IF;
  ELSEIF NOT EXISTS (SELECT 1 FROM Park_SecurityGroup g WHERE g.SecurityGroupID = SecurityGroupID) THEN SET error = -2;
  ELSEIF OperateType = 2 THEN
    IF EXISTS (SELECT 1 FROM Park_SecurityGroup g WHERE g.SecurityGroupName = SecurityGroupName AND g.SecurityGroupID <> SecurityGroupID)
      THEN SET error = -1;
    ELSE UPDATE Park_SecurityGroup g SET g.SecurityGroupName = SecurityGroupName WHERE g.SecurityGroupID = SecurityGroupID;
    END IF;
  ELSEIF EXISTS (SELECT 1 FROM Park_PersonnelSecurityGroup s WHERE s.SecurityGroupID = SecurityGroupID)
      OR EXISTS (SELECT 1 FROM Park_DepartmentSecurityGroup s WHERE s.SecurityGroupID = SecurityGroupID) THEN SET error = -2;
  ELSE
    DELETE FROM Park_SecurityGroupDetail WHERE Park_SecurityGroupDetail.SecurityGroupID = SecurityGroupID;
    DELETE FROM Park_SecurityGroup WHERE Park_SecurityGroup.SecurityGroupID = SecurityGroupID;
  END IF;
  SELECT error AS error, SecurityGroupID AS SecurityGroupID;
END //

-- OperateType 1: add the gate to the group, 2: keep it, 3: remove it. error 0 done, -1 already there,
-- -2 no such group, gate or item.
CREATE PROCEDURE proc_WS_EditSecurityGroupItem(IN OperateType INT, IN SecurityGroupID INT, IN GateID INT)
BEGIN
  DECLARE error INT DEFAULT 0;
  DECLARE found TINYINT(1) DEFAULT EXISTS (SELECT 1 FROM Park_SecurityGroupDetail d
    WHERE d.SecurityGroupID = SecurityGroupID AND d.GateID = GateID);
  IF NOT EXISTS (SELECT 1 FROM Park_SecurityGroup g WHERE g.SecurityGroupID = SecurityGroupID)
      OR NOT EXISTS (SELECT 1 FROM Park_Gates t WHERE t.GateID = GateID) THEN SET error = -2;
  ELSEIF OperateType = 1 THEN
    IF found THEN SET error = -1;
    ELSE INSERT INTO Park_SecurityGroupDetail (SecurityGroupID, GateID) VALUES (SecurityGroupID, GateID);
    END IF;
  ELSEIF NOT found THEN SET error = -2;
  ELSEIF OperateType = 3 THEN
    DELETE FROM Park_SecurityGroupDetail WHERE Park_SecurityGroupDetail.SecurityGroupID = SecurityGroupID
      AND Park_SecurityGroupDetail.GateID = GateID;
  END IF;
  SELECT error AS error;
END //

CREATE PROCEDURE proc_WS_DepartmentSecurityGroup(IN DeptID INT)
BEGIN
  SELECT s.DeptID, s.SecurityGroupID, g.SecurityGroupName FROM Park_DepartmentSecurityGroup s
  JOIN Park_SecurityGroup g ON g.SecurityGroupID = s.SecurityGroupID
  WHERE DeptID <= 0 OR s.DeptID = DeptID ORDER BY s.DeptID, s.SecurityGroupID;
END //

CREATE PROCEDURE proc_WS_PersonnalSecurityGroup(IN PersonnalID INT)
BEGIN
  SELECT s.PersonnelID, p.DeptID, s.SecurityGroupID, g.SecurityGroupName FROM Park_PersonnelSecurityGroup s
  JOIN Basic_Personnel p ON p.PersonnelID = s.PersonnelID
  JOIN Park_SecurityGroup g ON g.SecurityGroupID = s.SecurityGroupID
  WHERE PersonnalID <= 0 OR s.PersonnelID = PersonnalID ORDER BY s.PersonnelID, s.SecurityGroupID;
END //

CREATE PROCEDURE proc_WS_PersonnalSecurityGroupDetails(IN PersonnalID INT)
BEGIN
  SELECT s.PersonnelID, s.SecurityGroupID, d.LineID, d.DeviceID, d.DeviceID AS DPUID, d.DotID, d.ParkATG, d.GateID, c.CardNO AS CardNo,
    c.CardPINID
  FROM Park_PersonnelSecurityGroup s
  JOIN Park_SecurityGroupDetail d ON d.SecurityGroupID = s.SecurityGroupID
  LEFT JOIN Basic_Cards c ON c.PersonnelID = s.PersonnelID
  WHERE s.PersonnelID = PersonnalID;
END //

-- rtn 0 done, -1 no source person, -2 no target person, -3 the source has no groups.
CREATE PROCEDURE proc_WS_PastePersonATG(IN SourcePersonnalID INT, IN DestPersonnalID INT)
BEGIN
  DECLARE rtn INT DEFAULT 0;
  IF NOT EXISTS (SELECT 1 FROM Basic_Personnel p WHERE p.PersonnelID = SourcePersonnalID) THEN SET rtn = -1;
  ELSEIF NOT EXISTS (SELECT 1 FROM Basic_Personnel p WHERE p.PersonnelID = DestPersonnalID) THEN SET rtn = -2;
  ELSEIF NOT EXISTS (SELECT 1 FROM Park_PersonnelSecurityGroup s WHERE s.PersonnelID = SourcePersonnalID) THEN SET rtn = -3;
  ELSEIF SourcePersonnalID <> DestPersonnalID THEN
    DELETE FROM Park_PersonnelSecurityGroup WHERE Park_PersonnelSecurityGroup.PersonnelID = DestPersonnalID;
    INSERT INTO Park_PersonnelSecurityGroup (PersonnelID, SecurityGroupID)
    SELECT DestPersonnalID, s.SecurityGroupID FROM Park_PersonnelSecurityGroup s WHERE s.PersonnelID = SourcePersonnalID;
  END IF;
  SELECT rtn AS rtn;
END //

-- rtn 0 done, -1 no such department, -2 no such person, -3 the department has no groups.
CREATE PROCEDURE proc_WS_PastePersonATGFromDept(IN DeptID INT, IN PersonnalID INT)
BEGIN
  DECLARE rtn INT DEFAULT 0;
  IF NOT EXISTS (SELECT 1 FROM Basic_Department d WHERE d.DeptID = DeptID) THEN SET rtn = -1;
  ELSEIF NOT EXISTS (SELECT 1 FROM Basic_Personnel p WHERE p.PersonnelID = PersonnalID) THEN SET rtn = -2;
  ELSEIF NOT EXISTS (SELECT 1 FROM Park_DepartmentSecurityGroup s WHERE s.DeptID = DeptID) THEN SET rtn = -3;
  ELSE
    DELETE FROM Park_PersonnelSecurityGroup WHERE Park_PersonnelSecurityGroup.PersonnelID = PersonnalID;
    INSERT INTO Park_PersonnelSecurityGroup (PersonnelID, SecurityGroupID)
    SELECT PersonnalID, s.SecurityGroupID FROM Park_DepartmentSecurityGroup s WHERE s.DeptID = DeptID;
  END IF;
  SELECT rtn AS rtn;
END //

-- Gives the department's groups to its people (and, with IncludeSubDept, to its sub-departments and
-- their people). rtn 0 done, -1 no such department, -2 the department has no groups.
CREATE PROCEDURE proc_WS_ApplyDeptATG(IN DeptID INT, IN IncludeSubDept TINYINT(1))
BEGIN
  DECLARE rtn INT DEFAULT 0;
  IF NOT EXISTS (SELECT 1 FROM Basic_Department d WHERE d.DeptID = DeptID) THEN SET rtn = -1;
  ELSEIF NOT EXISTS (SELECT 1 FROM Park_DepartmentSecurityGroup s WHERE s.DeptID = DeptID) THEN SET rtn = -2;
  ELSE
    DELETE s FROM Park_PersonnelSecurityGroup s JOIN Basic_Personnel p ON p.PersonnelID = s.PersonnelID
    WHERE fn_WS_DeptUnder(p.DeptID, DeptID, IncludeSubDept);
    INSERT INTO Park_PersonnelSecurityGroup (PersonnelID, SecurityGroupID)
    SELECT p.PersonnelID, s.SecurityGroupID FROM Basic_Personnel p JOIN Park_DepartmentSecurityGroup s ON s.DeptID = DeptID
    WHERE fn_WS_DeptUnder(p.DeptID, DeptID, IncludeSubDept);
    DELETE s FROM Park_DepartmentSecurityGroup s WHERE s.DeptID <> DeptID AND fn_WS_DeptUnder(s.DeptID, DeptID, IncludeSubDept);
    INSERT INTO Park_DepartmentSecurityGroup (DeptID, SecurityGroupID)
    SELECT d.DeptID, s.SecurityGroupID FROM Basic_Department d JOIN Park_DepartmentSecurityGroup s ON s.DeptID = DeptID
    WHERE d.DeptID <> DeptID AND fn_WS_DeptUnder(d.DeptID, DeptID, IncludeSubDept);
  END IF;
  SELECT rtn AS rtn;
END //

-- Type 1: add, 2: remove. rtn 0 done, -1 no such department, -2 no such group, -3 already there,
-- -4 not there, -5 unknown type.
CREATE PROCEDURE proc_WS_OperateDeptSecurityGroupID(IN Type INT, IN DeptID INT, IN SecurityGroupID INT)
BEGIN
  DECLARE rtn INT DEFAULT 0;
  DECLARE found TINYINT(1) DEFAULT EXISTS (SELECT 1 FROM Park_DepartmentSecurityGroup s
    WHERE s.DeptID = DeptID AND s.SecurityGroupID = SecurityGroupID);
  IF NOT EXISTS (SELECT 1 FROM Basic_Department d WHERE d.DeptID = DeptID) THEN SET rtn = -1;
  ELSEIF NOT EXISTS (SELECT 1 FROM Park_SecurityGroup g WHERE g.SecurityGroupID = SecurityGroupID) THEN SET rtn = -2;
  ELSEIF Type = 1 AND found THEN SET rtn = -3;
  ELSEIF Type = 1 THEN INSERT INTO Park_DepartmentSecurityGroup (DeptID, SecurityGroupID) VALUES (DeptID, SecurityGroupID);
  ELSEIF Type = 2 AND NOT found THEN SET rtn = -4;
  ELSEIF Type = 2 THEN
    DELETE FROM Park_DepartmentSecurityGroup WHERE Park_DepartmentSecurityGroup.DeptID = DeptID
      AND Park_DepartmentSecurityGroup.SecurityGroupID = SecurityGroupID;
  ELSE SET rtn = -5;
  END IF;
  SELECT rtn AS rtn;
END //

-- Type 1: add, 2: remove. rtn 0 done, -1 no such person, -2 no such group, -3 already there, -4 not
-- there, -5 unknown type.
CREATE PROCEDURE proc_WS_OperatePersonSecurityGroupID(IN Type INT, IN PersonnalID INT, IN SecurityGroupID INT)
BEGIN
  DECLARE rtn INT DEFAULT 0;
  DECLARE found TINYINT(1) DEFAULT EXISTS (SELECT 1 FROM Park_PersonnelSecurityGroup s
    WHERE s.PersonnelID = PersonnalID AND s.SecurityGroupID = SecurityGroupID);
  IF NOT EXISTS (SELECT 1 FROM Basic_Personnel p WHERE p.PersonnelID = PersonnalID) THEN SET rtn = -1;
  ELSEIF NOT EXISTS (SELECT 1 FROM Park_SecurityGroup g WHERE g.SecurityGroupID = SecurityGroupID) THEN SET rtn = -2;
  ELSEIF Type = 1 AND found THEN SET rtn = -3;
  ELSEIF Type = 1 THEN INSERT INTO Park_PersonnelSecurityGroup (PersonnelID, SecurityGroupID) VALUES (PersonnalID, SecurityGroupID);
  ELSEIF Type = 2 AND NOT found THEN SET rtn = -4;
  ELSEIF Type = 2 THEN
    DELETE FROM Park_PersonnelSecurityGroup WHERE Park_PersonnelSecurityGroup.PersonnelID = PersonnalID
      AND Park_PersonnelSecurityGroup.SecurityGroupID = SecurityGroupID;
  ELSE SET rtn = -5;
  END IF;
  SELECT rtn AS rtn;
END //

-- Controllers and gates
CREATE PROCEDURE proc_WS_Controllers(IN LineID INT, IN DeviceID INT)
BEGIN
  SELECT c.LineID, l.LineName, c.DeviceID, c.DeviceName, c.Model, c.Version, l.PeerIP, l.LocalName AS HostName, c.Connected
  FROM Park_Controllers c LEFT JOIN Park_Lines l ON l.LineID = c.LineID
  WHERE (LineID <= 0 OR c.LineID = LineID) AND (DeviceID <= 0 OR c.DeviceID = DeviceID) ORDER BY c.LineID, c.DeviceID;
END //

CREATE PROCEDURE proc_WS_Controllers2(IN GateID INT)
BEGIN
  SELECT g.* FROM Park_Gates g WHERE GateID <= 0 OR g.GateID = GateID ORDER BY g.GateID;
END //

-- Access records of the parking controllers
CREATE PROCEDURE proc_WS_GetTransCardRealTimeLog(IN StartTime DATETIME, IN EndTime DATETIME, IN PersonnalID INT, IN LineID INT,
  IN DpuID INT, IN DotID INT, IN Num INT, IN AutoID INT)
BEGIN
  DECLARE n INT DEFAULT IF(Num > 0, Num, 2147483647);
  SELECT t.AutoID, t.EVTime, t.LineID, l.LineName, t.DeviceID, c.DeviceName, t.DotID, d.DotName, t.CardZN, t.CardID, t.CardNO, t.CardHex,
    t.PersonnelID, p.PersonnelCode, p.LastName, p.PersonnelName, dp.DeptName, t.EVCode, e.EVENGName, e.EVCHSName, e.EVCHTName,
    a.AddressName
  FROM Park_TransCard t
  LEFT JOIN Basic_Personnel p ON p.PersonnelID = t.PersonnelID
  LEFT JOIN Basic_Department dp ON dp.DeptID = p.DeptID
  LEFT JOIN Park_Lines l ON l.LineID = t.LineID
  LEFT JOIN Park_Controllers c ON c.LineID = t.LineID AND c.DeviceID = t.DeviceID
  LEFT JOIN Park_Dots d ON d.LineID = t.LineID AND d.DeviceID = t.DeviceID AND d.DotID = t.DotID
  LEFT JOIN Park_EventCode e ON e.EVCode = t.EVCode
  LEFT JOIN Basic_Address a ON a.AddressID = c.AddressID
  WHERE t.EVTime >= StartTime AND t.EVTime < EndTime AND t.AutoID > AutoID AND (PersonnalID <= 0 OR t.PersonnelID = PersonnalID)
    AND (LineID <= 0 OR t.LineID = LineID) AND (DpuID <= 0 OR t.DeviceID = DpuID) AND (DotID <= 0 OR t.DotID = DotID)
  ORDER BY t.AutoID DESC LIMIT n;
END //

CREATE PROCEDURE proc_WS_GetTransCardLog(IN StartTime DATETIME, IN EndTime DATETIME, IN PersonnalID INT, IN LineID INT, IN DpuID INT,
  IN DotID INT)
BEGIN
  CALL proc_WS_GetTransCardRealTimeLog(StartTime, EndTime, PersonnalID, LineID, DpuID, DotID, 0, -1);
END //

CREATE PROCEDURE proc_WS_GetTransEventRealTimeLog(IN StartTime DATETIME, IN EndTime DATETIME, IN LineID INT, IN DpuID INT, IN DotID INT,
  IN Num INT, IN AutoID INT)
BEGIN
  DECLARE n INT DEFAULT IF(Num > 0, Num, 2147483647);
  SELECT t.AutoID, t.EVTime, t.LineID, l.LineName, t.DeviceID, c.DeviceName, t.DotID, d.DotName, t.EVCode, e.EVENGName, e.EVCHSName,
    e.EVCHTName, a.AddressName
  FROM Park_TransEvent t
  LEFT JOIN Park_Lines l ON l.LineID = t.LineID
  LEFT JOIN Park_Controllers c ON c.LineID = t.LineID AND c.DeviceID = t.DeviceID
  LEFT JOIN Park_Dots d ON d.LineID = t.LineID AND d.DeviceID = t.DeviceID AND d.DotID = t.DotID
  LEFT JOIN Park_EventCode e ON e.EVCode = t.EVCode
  LEFT JOIN Basic_Address a ON a.AddressID = c.AddressID
  WHERE t.EVTime >= StartTime AND t.EVTime < EndTime AND t.AutoID > AutoID AND (LineID <= 0 OR t.LineID = LineID)
    AND (DpuID <= 0 OR t.DeviceID = DpuID) AND (DotID <= 0 OR t.DotID = DotID)
  ORDER BY t.AutoID DESC LIMIT n;
END //

CREATE PROCEDURE proc_WS_GetTransEventLog(IN StartTime DATETIME, IN EndTime DATETIME, IN LineID INT, IN DpuID INT, IN DotID INT)
BEGIN
  CALL proc_WS_GetTransEventRealTimeLog(StartTime, EndTime, LineID, DpuID, DotID, 0, -1);
END //

-- Parking areas, car types, records (CardType and InOrOut -1 take all)
CREATE PROCEDURE proc_WS_GetParkArea(IN AreaID INT)
BEGIN
  SELECT a.AreaID, a.AreaCHSName, a.AreaENGName, a.SeatNum FROM Park_Area a
  WHERE AreaID <= 0 OR a.AreaID = AreaID ORDER BY a.AreaID;
END //

CREATE PROCEDURE proc_WS_GetCarTypes(IN CarTypeID INT)
BEGIN
  SELECT t.cartypeid, t.cartypecode, t.CarTypeCHSName, t.CarTypeENGName, t.monthprice FROM Park_CarTypes t
  WHERE CarTypeID <= 0 OR t.cartypeid = CarTypeID ORDER BY t.cartypeid;
END //

CREATE PROCEDURE proc_WS_GetTransitRealTimeLog(IN StartTime DATETIME, IN EndTime DATETIME, IN InOrOut INT, IN PersonnalID INT,
  IN CardType INT, IN LineID INT, IN DeviceID INT, IN Num INT, IN AutoID INT)
BEGIN
  DECLARE n INT DEFAULT IF(Num > 0, Num, 2147483647);
  SELECT t.AutoID, t.EVTime, t.inorout AS InOrOut, IF(t.inorout, '出场', '入场') AS InOrOutName, t.PersonnelID, p.PersonnelCode,
    p.LastName, p.PersonnelName, t.CardZN, t.CardID, t.CardNO, t.CardHex, t.cardtype AS CardType,
    fn_WS_CardTypeName(t.cardtype) AS CardTypeName, t.LineID, l.LineName, t.DeviceID, c.DeviceName, t.evttext AS Evttext, t.opname,
    t.staytime AS StayTime, t.cash AS Cash, t.factcash AS FactCash, t.carnum AS CarNum, t.visitcompany AS VisitCompany
  FROM Park_Transit t
  LEFT JOIN Basic_Personnel p ON p.PersonnelID = t.PersonnelID
  LEFT JOIN Park_Lines l ON l.LineID = t.LineID
  LEFT JOIN Park_Controllers c ON c.LineID = t.LineID AND c.DeviceID = t.DeviceID
  WHERE t.EVTime >= StartTime AND t.EVTime < EndTime AND t.AutoID > AutoID AND (InOrOut < 0 OR t.inorout = InOrOut)
    AND (PersonnalID <= 0 OR t.PersonnelID = PersonnalID) AND (CardType < 0 OR t.cardtype = CardType)
    AND (LineID <= 0 OR t.LineID = LineID) AND (DeviceID <= 0 OR t.DeviceID = DeviceID)
  ORDER BY t.AutoID DESC LIMIT n;
END //

CREATE PROCEDURE proc_WS_GetTransitLog(IN StartTime DATETIME, IN EndTime DATETIME, IN InOrOut INT, IN PersonnalID INT, IN CardType INT,
  IN LineID INT, IN DpuID INT)
BEGIN
  CALL proc_WS_GetTransitRealTimeLog(StartTime, EndTime, InOrOut, PersonnalID, CardType, LineID, DpuID, 0, -1);
END //

CREATE PROCEDURE proc_WS_GetTransAreaRealTimeLog(IN StartTime DATETIME, IN EndTime DATETIME, IN PersonnalID INT, IN LineID INT,
  IN DeviceID INT, IN CardType INT, IN Num INT, IN AutoID INT)
BEGIN
  DECLARE n INT DEFAULT IF(Num > 0, Num, 2147483647);
  SELECT t.AutoID, t.EVTime, t.LineID, l.LineName, t.DeviceID, c.DeviceName, t.DotID, t.PersonnelID, p.PersonnelCode, p.LastName,
    p.PersonnelName, dp.DeptName, t.CardZN, t.CardID, t.CardNO, t.CardHex, fn_WS_CardTypeName(cl.cardtype) AS CardTypeName, t.EVCode,
    e.EVENGName, e.EVCHSName, e.EVCHTName, a.AddressName, t.EnterArea, t.ExitArea
  FROM Park_TransArea t
  LEFT JOIN Basic_Personnel p ON p.PersonnelID = t.PersonnelID
  LEFT JOIN Basic_Department dp ON dp.DeptID = p.DeptID
  LEFT JOIN Park_CardList cl ON cl.PersonnelID = t.PersonnelID
  LEFT JOIN Park_Lines l ON l.LineID = t.LineID
  LEFT JOIN Park_Controllers c ON c.LineID = t.LineID AND c.DeviceID = t.DeviceID
  LEFT JOIN Park_EventCode e ON e.EVCode = t.EVCode
  LEFT JOIN Basic_Address a ON a.AddressID = c.AddressID
  WHERE t.EVTime >= StartTime AND t.EVTime < EndTime AND t.AutoID > AutoID AND (PersonnalID <= 0 OR t.PersonnelID = PersonnalID)
    AND (CardType < 0 OR cl.cardtype = CardType) AND (LineID <= 0 OR t.LineID = LineID) AND (DeviceID <= 0 OR t.DeviceID = DeviceID)
  ORDER BY t.AutoID DESC LIMIT n;
END //

CREATE PROCEDURE proc_WS_GetTransAreaLog(IN StartTime DATETIME, IN EndTime DATETIME, IN PersonnelID INT, IN CardType INT, IN LineID INT,
  IN DpuID INT)
BEGIN
  CALL proc_WS_GetTransAreaRealTimeLog(StartTime, EndTime, PersonnelID, LineID, DpuID, CardType, 0, -1);
END //

-- Plate-reader stays. Out = 0: cars that came in during the range; Out = 1: cars that left in it.
CREATE PROCEDURE proc_WS_CarStays(IN StartTime DATETIME, IN EndTime DATETIME, IN PersonnalID INT, IN CarNum VARCHAR(20),
  IN CardType INT, IN GateID INT, IN Num INT, IN AutoID INT, IN Out_ TINYINT(1))
BEGIN
  DECLARE n INT DEFAULT IF(Num > 0, Num, 2147483647);
  SELECT s.CarNumberID AS AutoID, s.PersonnelID, p.PersonnelName, dp.DeptName, s.CardNO AS CardNo, s.cardtype AS CardType,
    fn_WS_CardTypeName(s.cardtype) AS CardTypeName, s.carnum AS incarnum, s.carcolor AS incarcolor, s.cartypeid AS incartypeid,
    s.carnum AS outCarNum, s.carcolor AS outCarColor, s.cartypeid AS outcartypeid, s.intime AS InTime, s.outtime AS OutTime,
    ig.GateName, ig.GateName AS InGateName, og.GateName AS OutGateName, ig.EnterArea, ig.ExitArea
  FROM Park_CarNumbers s
  LEFT JOIN Basic_Personnel p ON p.PersonnelID = s.PersonnelID
  LEFT JOIN Basic_Department dp ON dp.DeptID = p.DeptID
  LEFT JOIN Park_Gates ig ON ig.GateID = s.ingateid
  LEFT JOIN Park_Gates og ON og.GateID = s.outgateid
  WHERE IF(Out_, s.outtime, s.intime) >= StartTime AND IF(Out_, s.outtime, s.intime) < EndTime AND s.CarNumberID > AutoID
    AND (PersonnalID <= 0 OR s.PersonnelID = PersonnalID) AND (IFNULL(CarNum, '') = '' OR s.carnum = CarNum)
    AND (CardType < 0 OR s.cardtype = CardType) AND (GateID <= 0 OR IF(Out_, s.outgateid, s.ingateid) = GateID)
  ORDER BY s.CarNumberID DESC LIMIT n;
END //

CREATE PROCEDURE proc_WS_GetTransitInHisRecord(IN StartTime DATETIME, IN EndTime DATETIME, IN PersonnalID INT, IN CarNum VARCHAR(20),
  IN CardType INT, IN GateID INT)
BEGIN
  CALL proc_WS_CarStays(StartTime, EndTime, PersonnalID, CarNum, CardType, GateID, 0, -1, 0);
END //

CREATE PROCEDURE proc_WS_GetTransitOutHisRecord(IN StartTime DATETIME, IN EndTime DATETIME, IN PersonnalID INT, IN CarNum VARCHAR(20),
  IN CardType INT, IN GateID INT)
BEGIN
  CALL proc_WS_CarStays(StartTime, EndTime, PersonnalID, CarNum, CardType, GateID, 0, -1, 1);
END //

CREATE PROCEDURE proc_WS_GetTransitInRealTimeLog(IN StartTime DATETIME, IN EndTime DATETIME, IN PersonnalID INT, IN CarNum VARCHAR(20),
  IN CardType INT, IN GateID INT, IN Num INT, IN AutoID INT)
BEGIN
  CALL proc_WS_CarStays(StartTime, EndTime, PersonnalID, CarNum, CardType, GateID, Num, AutoID, 0);
END //

CREATE PROCEDURE proc_WS_GetTransitOutRealTimeLog(IN StartTime DATETIME, IN EndTime DATETIME, IN PersonnalID INT, IN CarNum VARCHAR(20),
  IN CardType INT, IN GateID INT, IN Num INT, IN AutoID INT)
BEGIN
  CALL proc_WS_CarStays(StartTime, EndTime, PersonnalID, CarNum, CardType, GateID, Num, AutoID, 1);
END //

-- Cars in and out per day, by card type (7, the black list, also counts as alarm).
CREATE PROCEDURE proc_WS_GetTrafficdaylist(IN StartDate DATETIME, IN EndDate DATETIME)
BEGIN
  SELECT x.TrafficDate,
    SUM(x.io = 0 AND x.cardtype = 0) AS InCardType0, SUM(x.io = 0 AND x.cardtype = 1) AS InCardType1,
    SUM(x.io = 0 AND x.cardtype = 2) AS InCardType2, SUM(x.io = 0 AND x.cardtype = 3) AS InCardType3,
    SUM(x.io = 0 AND x.cardtype = 4) AS InCardType4, SUM(x.io = 0 AND x.cardtype = 5) AS InCardType5,
    SUM(x.io = 0 AND x.cardtype = 6) AS InCardType6, SUM(x.io = 0 AND x.cardtype = 7) AS InAlarm, SUM(x.io = 0) AS InTotal,
    SUM(x.io = 1 AND x.cardtype = 0) AS OutCardType0, SUM(x.io = 1 AND x.cardtype = 1) AS OutCardType1,
    SUM(x.io = 1 AND x.cardtype = 2) AS OutCardType2, SUM(x.io = 1 AND x.cardtype = 3) AS OutCardType3,
    SUM(x.io = 1 AND x.cardtype = 4) AS OutCardType4, SUM(x.io = 1 AND x.cardtype = 5) AS OutCardType5,
    SUM(x.io = 1 AND x.cardtype = 6) AS OutCardType6, SUM(x.io = 1 AND x.cardtype = 7) AS OutAlarm, SUM(x.io = 1) AS OutTotal
  FROM (SELECT DATE(s.intime) AS TrafficDate, 0 AS io, s.cardtype FROM Park_CarNumbers s WHERE s.intime >= StartDate AND s.intime < EndDate
        UNION ALL
        SELECT DATE(s.outtime), 1, s.cardtype FROM Park_CarNumbers s WHERE s.outtime >= StartDate AND s.outtime < EndDate) x
  GROUP BY x.TrafficDate ORDER BY x.TrafficDate;
END //

CREATE PROCEDURE proc_WS_GetTransCarPlatelist(IN CarNum VARCHAR(20), IN GateID INT, IN StartDate DATETIME, IN EndDate DATETIME)
BEGIN
  SELECT r.AutoID, r.EVTime, r.CarNum, r.carcolor, r.platecolor, r.GateID, g.GateName, g.GateType, g.EnterArea, g.ExitArea
  FROM Park_CarPlateLog r LEFT JOIN Park_Gates g ON g.GateID = r.GateID
  WHERE r.EVTime >= StartDate AND r.EVTime < EndDate AND (IFNULL(CarNum, '') = '' OR r.CarNum = CarNum)
    AND (GateID <= 0 OR r.GateID = GateID)
  ORDER BY r.AutoID;
END //

-- Cars now parked (in, not yet out) with this plate.
CREATE PROCEDURE proc_WS_GetAdmissionInfo(IN CarNo VARCHAR(20))
BEGIN
  SELECT s.CarNumberID AS inAutoID, s.carnum, s.intime, s.inlineid, s.inDeviceID, s.indotid, d.DotName AS dotname, s.intext, s.indo,
    s.inPhoto, g.GateName AS gatename, t.CarTypeCHSName AS CarTypeName, p.PersonnelName, a.AreaCHSName AS InAreaName
  FROM Park_CarNumbers s
  LEFT JOIN Park_Dots d ON d.LineID = s.inlineid AND d.DeviceID = s.inDeviceID AND d.DotID = s.indotid
  LEFT JOIN Park_Gates g ON g.GateID = s.ingateid
  LEFT JOIN Park_CarTypes t ON t.cartypeid = s.cartypeid
  LEFT JOIN Basic_Personnel p ON p.PersonnelID = s.PersonnelID
  LEFT JOIN Park_Area a ON a.AreaID = s.areaid
  WHERE s.carnum = CarNo AND s.outtime IS NULL ORDER BY s.CarNumberID DESC;
END //

CREATE PROCEDURE proc_WS_GetSeatNum()
BEGIN
  SELECT a.AreaID, a.AreaCHSName, a.SeatNum,
    a.SeatNum - (SELECT COUNT(*) FROM Park_CarNumbers s WHERE s.areaid = a.AreaID AND s.intime IS NOT NULL AND s.outtime IS NULL)
      AS remainseatnum
  FROM Park_Area a ORDER BY a.AreaID;
END //

-- Fees and charges. ChargeType 0: by card number, 1: by bar code.
CREATE PROCEDURE proc_WS_GetInTime(IN ChargeType INT, IN No VARCHAR(30))
BEGIN
  IF ChargeType = 1 THEN
    SELECT (SELECT b.intime FROM Park_BarCodes b WHERE b.CardNO = No ORDER BY b.BarCodeID DESC LIMIT 1) AS InTime;
  ELSE
    SELECT (SELECT cl.intime FROM Basic_Cards c JOIN Park_CardList cl ON cl.PersonnelID = c.PersonnelID WHERE c.CardNO = No LIMIT 1) AS InTime;
  END IF;
END //

-- The fee of a stay: from StartDateTime to EndDateTime, or, given a plate (CarNo), from the time
-- that parked car came in until now.
CREATE PROCEDURE proc_WS_GetCarFee(IN StartDateTime DATETIME, IN EndDateTime DATETIME, IN CarNo VARCHAR(20), IN CarTypeID INT)
BEGIN
  IF CarNo IS NOT NULL THEN
    SET StartDateTime = (SELECT s.intime FROM Park_CarNumbers s WHERE s.carnum = CarNo AND s.outtime IS NULL
                         ORDER BY s.CarNumberID DESC LIMIT 1);
    SET EndDateTime = NOW();
  END IF;
  SELECT fn_WS_ParkFee(CarTypeID, StartDateTime, EndDateTime) AS Fee;
END //

CREATE PROCEDURE proc_WS_GetCarFee_PRWS(IN CarNo VARCHAR(20))
BEGIN
  SELECT fn_WS_ParkFee(s.cartypeid, s.intime, NOW()) AS Fee, s.intime AS starttime, NOW() AS endtime
  FROM Park_CarNumbers s WHERE s.carnum = CarNo AND s.outtime IS NULL ORDER BY s.CarNumberID DESC LIMIT 1;
END //

-- Records a temporary-card (0) or bar-code (1) payment as an out transit; returns 0.
CREATE PROCEDURE proc_WS_TempCardChargeRecord(IN ChargeType INT, IN CardNo VARCHAR(30), IN Barcode VARCHAR(30), IN CarNum VARCHAR(20),
  IN InTime DATETIME, IN LateOutTime DATETIME, IN CarType INT, IN Fee DECIMAL(18,2), IN FreeType INT, IN FreeMoney DECIMAL(18,2),
  IN FreeMinute INT, IN Remark VARCHAR(200), IN Opname VARCHAR(50))
BEGIN
  INSERT INTO Park_Transit (inorout, PersonnelID, CardNO, cardtype, cartypeid, EVTime, evttext, opname, staytime, cash, factcash, carnum)
  VALUES (1, IFNULL((SELECT c.PersonnelID FROM Basic_Cards c WHERE c.CardNO = CardNo), 0), IF(ChargeType = 1, Barcode, CardNo), 0,
    CarType, LateOutTime, Remark, Opname, TIMESTAMPDIFF(MINUTE, InTime, LateOutTime), Fee, Fee - IFNULL(FreeMoney, 0), CarNum);
  IF ChargeType = 1 THEN
    UPDATE Park_BarCodes b SET b.cash = Fee, b.factcash = Fee - IFNULL(FreeMoney, 0) WHERE b.CardNO = Barcode;
  END IF;
  SELECT 0 AS rtn;
END //

-- Records a month-card payment and moves the card's expiry; returns 0.
CREATE PROCEDURE proc_WS_MonthCardChargeRecord(IN ChargeType INT, IN CardNo VARCHAR(30), IN PersonnelName VARCHAR(50),
  IN CarNum VARCHAR(20), IN CarTypeID INT, IN EffectiveTime DATETIME, IN ExpireTime DATETIME, IN BuyDays INT, IN Fee DECIMAL(18,2),
  IN Remark VARCHAR(200), IN Opname VARCHAR(50))
BEGIN
  DECLARE pid INT DEFAULT IFNULL((SELECT c.PersonnelID FROM Basic_Cards c WHERE c.CardNO = CardNo), 0);
  INSERT INTO Park_Mcash (EVTime, PersonnelID, CardNO, cash, buydays, buydatefrom, buydateto, notes, opname)
  VALUES (NOW(), pid, CardNo, Fee, BuyDays, EffectiveTime, ExpireTime, Remark, Opname);
  UPDATE Park_CardList cl SET cl.expirydate = ExpireTime, cl.cartypeid = CarTypeID, cl.carnum = CarNum, cl.Lastcashtime = NOW()
  WHERE cl.PersonnelID = pid;
  UPDATE Basic_Cards c SET c.EndTime = ExpireTime WHERE c.PersonnelID = pid;
  SELECT 0 AS rtn;
END //

-- Reservations. OperateType 1: reserve, 2: extend to endtime, 3: move the start to begintime.
-- rtn 0 done, -1 already reserved (1) or no such reservation (2, 3).
CREATE PROCEDURE proc_OperatePresetPark(IN personnelid INT, IN carno VARCHAR(20), IN begintime DATETIME, IN endtime DATETIME,
  IN operatetype INT)
BEGIN
  DECLARE rtn INT DEFAULT 0;
  DECLARE found TINYINT(1) DEFAULT EXISTS (SELECT 1 FROM Park_PresetPark r WHERE r.PersonnelID = personnelid AND r.CarNo = carno);
  IF operatetype = 1 THEN
    IF found THEN SET rtn = -1;
    ELSE INSERT INTO Park_PresetPark (PersonnelID, CarNo, BeginTime, EndTime) VALUES (personnelid, carno, begintime, endtime);
    END IF;
  ELSEIF NOT found THEN SET rtn = -1;
  ELSEIF operatetype = 2 THEN
    UPDATE Park_PresetPark r SET r.EndTime = endtime WHERE r.PersonnelID = personnelid AND r.CarNo = carno;
  ELSE
    UPDATE Park_PresetPark r SET r.BeginTime = begintime WHERE r.PersonnelID = personnelid AND r.CarNo = carno;
  END IF;
  SELECT rtn AS rtn;
END //

DELIMITER ;
