-- Users, groups, rights and the menu tree of the authority module (lib/UserAuthority). Re-runnable.
-- Seed users, one per level (password 123456): operator (操作员), leader (班组长), admin (管理员).
CREATE DATABASE IF NOT EXISTS AMMWS CHARACTER SET utf8mb4;
USE AMMWS;

CREATE TABLE IF NOT EXISTS UA_User (
  UserID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  UserName VARCHAR(50) NOT NULL UNIQUE,
  NickName VARCHAR(50) NOT NULL DEFAULT '',
  Password VARCHAR(50) NOT NULL DEFAULT '',
  FingerData BLOB NULL
);
CREATE TABLE IF NOT EXISTS UA_Group (
  GroupID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  GroupName VARCHAR(50) NOT NULL UNIQUE,
  Remark VARCHAR(100) NOT NULL DEFAULT ''
);
CREATE TABLE IF NOT EXISTS UA_UserGroup (
  UserID INT NOT NULL,
  GroupID INT NOT NULL,
  PRIMARY KEY (UserID, GroupID)
);
-- IsMenu=0: rights of the main screen, not shown in the menu. NeedAuth=0: open to everyone, also when logged out.
CREATE TABLE IF NOT EXISTS UA_Menu (
  MenuNo VARCHAR(20) NOT NULL PRIMARY KEY,
  ParentNo VARCHAR(20) NOT NULL DEFAULT '',
  MenuName VARCHAR(50) NOT NULL,
  Sort INT NOT NULL DEFAULT 0,
  IsMenu TINYINT NOT NULL DEFAULT 1,
  NeedAuth TINYINT NOT NULL DEFAULT 1
);
-- Menu names in other languages; a missing row falls back to UA_Menu.MenuName.
CREATE TABLE IF NOT EXISTS UA_MenuLang (
  MenuNo VARCHAR(20) NOT NULL,
  Language VARCHAR(10) NOT NULL,
  MenuName VARCHAR(50) NOT NULL,
  PRIMARY KEY (MenuNo, Language)
);
-- Operation rights inside a menu (AuthModel.AuthNo).
CREATE TABLE IF NOT EXISTS UA_Auth (
  MenuNo VARCHAR(20) NOT NULL,
  AuthNo VARCHAR(20) NOT NULL,
  AuthName VARCHAR(50) NOT NULL,
  PRIMARY KEY (MenuNo, AuthNo)
);
CREATE TABLE IF NOT EXISTS UA_GroupMenu (
  GroupID INT NOT NULL,
  MenuNo VARCHAR(20) NOT NULL,
  PRIMARY KEY (GroupID, MenuNo)
);
CREATE TABLE IF NOT EXISTS UA_GroupAuth (
  GroupID INT NOT NULL,
  MenuNo VARCHAR(20) NOT NULL,
  AuthNo VARCHAR(20) NOT NULL,
  PRIMARY KEY (GroupID, MenuNo, AuthNo)
);

INSERT IGNORE INTO UA_Menu (MenuNo, ParentNo, MenuName, Sort, IsMenu, NeedAuth) VALUES
('MI01','','文件',100,1,0),
('MI0101','MI01','物料管理',101,1,1),
('MI0102','MI01','物料罐对照表',102,1,1),
('MI0103','MI01','配方管理',103,1,1),
('MI0104','MI01','组别管理',104,1,1),
('MI0105','MI01','班别管理',105,1,1),
('MI0109','MI01','直接以配方编号配料',106,1,1),
('MI0106','MI01','切换用户',107,1,0),
('MI0107','MI01','注销',108,1,0),
('MI0108','MI01','退出',109,1,0),
('MI02','','入库',200,1,1),
('MI0201','MI02','物料条码管理',201,1,1),
('MI0202','MI02','物料入库',202,1,1),
('MI0203','MI02','物料罐调库',203,1,1),
('MI0204','MI02','防呆工单',204,1,1),
('MI03','','生产',300,1,1),
('MI0301','MI03','工单维护',301,1,1),
('MI0302','MI03','换罐配料',302,1,1),
('MI0303','MI03','称重参数修改',303,1,1),
('MI04','','报表',400,1,1),
('MI0401','MI04','称重记录',401,1,1),
('MI0402','MI04','零散投料记录',402,1,1),
('MI0403','MI04','异常记录表',403,1,1),
('MI0405','MI04','生产配料记录表',405,1,1),
('MI0406','MI04','称重复检记录',406,1,1),
('MI0407','MI04','原料消耗统计',407,1,1),
('MI0408','MI04','原料入库统计',408,1,1),
('MI0409','MI04','数据统计分析表',409,1,1),
('MI0410','MI04','功能数据表',410,1,1),
('MI0411','MI04','自动校称记录表',411,1,1),
('MI0412','MI04','操作日志表',412,1,1),
('MI05','','设置',500,1,0),
('MI0501','MI05','修改密码',501,1,1),
('MI0502','MI05','语言设置',502,1,0),
('MI050201','MI0502','中文简体',1,1,0),
('MI050202','MI0502','中文繁體',2,1,0),
('MI050203','MI0502','English',3,1,0),
('MI050204','MI0502','Bahasa Indonesia',4,1,0),
('MI050205','MI0502','Tiếng Việt',5,1,0),
('MI050206','MI0502','ภาษาไทย',6,1,0),
('MI050207','MI0502','Español',7,1,0),
('MI0503','MI05','系统参数',503,1,1),
('MI0504','MI05','工厂设置',504,1,1),
('MI0505','MI05','产线产品设置',505,1,1),
('MI0506','MI05','螺旋清理',506,1,1),
('MI0507','MI05','抽料设置',507,1,1),
('MI0508','MI05','数据备份还原',508,1,1),
('MI0509','MI05','历史数据清理',509,1,1),
('MI0510','MI05','报表模板设定',510,1,1),
('MI0511','MI05','AGV配置',511,1,1),
('MI0512','MI05','机组绑定通道',512,1,1),
('MI0513','MI05','权限管理',513,1,1),
('MI051301','MI0513','用户信息',1,1,1),
('MI051302','MI0513','用户组信息',2,1,1),
('MI051303','MI0513','用户组映射关系',3,1,1),
('MI051304','MI0513','用户组权限',4,1,1),
('MI051305','MI0513','用户指纹管理',5,1,1),
('MI051306','MI0513','权限初始化',6,1,1),
('MI0514','MI05','校称(称台)',514,1,1),
('MI0515','MI05','校称(螺旋)',515,1,1),
('MI0516','MI05','斗秤参数',516,1,1),
('MI0517','MI05','通用工厂联动模式',517,1,1),
('MI10','','主界面',1000,0,1),
('MI1001','MI10','功能按钮',1001,0,1),
('MI1002','MI10','显示',1002,0,1);

INSERT IGNORE INTO UA_MenuLang (MenuNo, Language, MenuName) VALUES
('MI01','en-US','File'),('MI0101','en-US','Materials'),('MI0102','en-US','Materials and tanks'),('MI0103','en-US','Formulas'),
('MI0104','en-US','Groups'),('MI0105','en-US','Shifts'),('MI0109','en-US','Batch by formula number'),('MI0106','en-US','Switch user'),
('MI0107','en-US','Log out'),('MI0108','en-US','Exit'),
('MI02','en-US','Storage'),('MI0201','en-US','Material barcodes'),('MI0202','en-US','Stock in'),('MI0203','en-US','Tank stock adjust'),
('MI0204','en-US','Fool-proof work order'),
('MI03','en-US','Production'),('MI0301','en-US','Work orders'),('MI0302','en-US','Tank change'),('MI0303','en-US','Weighing parameters'),
('MI04','en-US','Reports'),('MI0401','en-US','Weighing records'),('MI0402','en-US','Fractional weighing records'),('MI0403','en-US','Error log'),
('MI0405','en-US','Work order batches'),('MI0406','en-US','Weighing recheck records'),('MI0407','en-US','Material consumption'),
('MI0408','en-US','Material storing'),('MI0409','en-US','Data analysis'),('MI0410','en-US','Function data'),
('MI0411','en-US','Auto calibration records'),('MI0412','en-US','Operation log'),
('MI05','en-US','Settings'),('MI0501','en-US','Change password'),('MI0502','en-US','Language'),('MI0503','en-US','System parameters'),
('MI0504','en-US','Factory settings'),('MI0505','en-US','Line products'),('MI0506','en-US','Screw cleaning'),('MI0507','en-US','Suction settings'),
('MI0508','en-US','Backup and restore'),('MI0509','en-US','Clear history data'),('MI0510','en-US','Report templates'),('MI0511','en-US','AGV settings'),
('MI0512','en-US','Tank channels'),('MI0513','en-US','Rights'),('MI051301','en-US','Users'),('MI051302','en-US','User groups'),
('MI051303','en-US','Group members'),('MI051304','en-US','Group rights'),('MI051305','en-US','Fingerprints'),('MI051306','en-US','Initialise rights'),
('MI0514','en-US','Scale calibration'),('MI0515','en-US','Screw calibration'),('MI0516','en-US','Bucket scale parameters'),
('MI0517','en-US','Factory feeding mode'),('MI10','en-US','Main screen'),('MI1001','en-US','Function buttons'),('MI1002','en-US','Display');

INSERT IGNORE INTO UA_Auth (MenuNo, AuthNo, AuthName) VALUES
('MI0301','FD','配方明细'),
('MI0503','SR','参数重置/默认值'),
('MI1001','Reset','复位'),
('MI1001','Switch','插单'),
('MI1001','Finish','砍单'),
('MI1002','Middle','中转罐值');

INSERT IGNORE INTO UA_Group (GroupID, GroupName, Remark) VALUES
(1,'操作员',''),(2,'班组长',''),(3,'管理员','');
INSERT IGNORE INTO UA_User (UserID, UserName, NickName, Password) VALUES
(1,'operator','操作员','123456'),(2,'leader','班组长','123456'),(3,'admin','管理员','123456');
INSERT IGNORE INTO UA_UserGroup (UserID, GroupID) VALUES (1,1),(2,2),(3,3);

INSERT IGNORE INTO UA_GroupMenu (GroupID, MenuNo)
SELECT 1, MenuNo FROM UA_Menu WHERE MenuNo IN ('MI0301','MI0501') OR MenuNo LIKE 'MI04__';
INSERT IGNORE INTO UA_GroupMenu (GroupID, MenuNo)
SELECT 2, MenuNo FROM UA_Menu WHERE MenuNo IN ('MI0501','MI0503') OR MenuNo LIKE 'MI01__' OR MenuNo LIKE 'MI02__' OR MenuNo LIKE 'MI03__' OR MenuNo LIKE 'MI04__';
INSERT IGNORE INTO UA_GroupMenu (GroupID, MenuNo) SELECT 3, MenuNo FROM UA_Menu;

INSERT IGNORE INTO UA_GroupAuth (GroupID, MenuNo, AuthNo) VALUES (1,'MI1001','Reset');
INSERT IGNORE INTO UA_GroupAuth (GroupID, MenuNo, AuthNo) SELECT 2, MenuNo, AuthNo FROM UA_Auth WHERE MenuNo <> 'MI0503';
INSERT IGNORE INTO UA_GroupAuth (GroupID, MenuNo, AuthNo) SELECT 3, MenuNo, AuthNo FROM UA_Auth;
