-- Schema of the program's database (MariaDB). Loaded by .ci/run and the README: mysql < AMMWS.sql
CREATE DATABASE IF NOT EXISTS AMMWS CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS 'aws'@'localhost' IDENTIFIED BY 'aws';
-- The program also creates the half-year process databases AMMWSyyyy0101/0701.
GRANT ALL PRIVILEGES ON *.* TO 'aws'@'localhost';
FLUSH PRIVILEGES;
USE AMMWS;

-- ===================================================================================================
-- Basic data, formulas, words and config (AutoScale.BLL / AutoScale.BLL.AWS).
-- Table comments: 'Production' = formula and production data, cleared by 恢复数据库出厂设置 (B_Config.ClearDatabase "Other");
-- 'ProcessDataBase' = also copied into each half-year process database AMMWSyyyy0101/0701 (B_Common.CreateProcessDataBase).
-- ===================================================================================================

-- 工单（生产排程）；OrderState 1 待生产，2 生产中，3 已完成；ProductNo 为配方编号
CREATE TABLE IF NOT EXISTS WorkOrder (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  WorkOrderNo VARCHAR(50) NOT NULL,
  FormDate DATETIME NULL,
  LineID INT NOT NULL DEFAULT 1,
  ProductNo VARCHAR(50) NOT NULL DEFAULT '',
  OrderBatchNum INT NOT NULL DEFAULT 0,
  TargetBatchNum INT NOT NULL DEFAULT 0,
  OrderWeight DECIMAL(18,3) NOT NULL DEFAULT 0,
  FinishBatchNum INT NOT NULL DEFAULT 0,
  FinishWeight DECIMAL(18,3) NOT NULL DEFAULT 0,
  RejectsWeight DECIMAL(18,3) NOT NULL DEFAULT 0,
  StartTime DATETIME NULL,
  FinishTime DATETIME NULL,
  OrderState INT NOT NULL DEFAULT 1,
  SortID INT NOT NULL DEFAULT 0,
  CreateTime DATETIME NULL,
  UpdateTime DATETIME NULL,
  UNIQUE KEY UK_WorkOrder (WorkOrderNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='Production';

-- 配方组
CREATE TABLE IF NOT EXISTS FormulaGroup (
  GroupNo VARCHAR(50) NOT NULL PRIMARY KEY,
  GroupName VARCHAR(100) NOT NULL DEFAULT ''
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 配方；P、I、D 与转速上下限为恒温混炼参数
CREATE TABLE IF NOT EXISTS Formula (
  GUID VARCHAR(50) NOT NULL PRIMARY KEY,
  FormulaCode VARCHAR(50) NOT NULL,
  FormulaName VARCHAR(100) NOT NULL DEFAULT '',
  FormulaGroupNo VARCHAR(50) NOT NULL DEFAULT '',
  FormulaVersion VARCHAR(20) NOT NULL DEFAULT '1',
  MachineCode VARCHAR(50) NULL,
  ProcCode VARCHAR(50) NULL,
  ReviewState TINYINT(1) NOT NULL DEFAULT 0,
  ReviewTime DATETIME NULL,
  P DECIMAL(18,3) NOT NULL DEFAULT 0,
  I DECIMAL(18,3) NOT NULL DEFAULT 0,
  D DECIMAL(18,3) NOT NULL DEFAULT 0,
  MinRotatingSpeed DECIMAL(18,3) NOT NULL DEFAULT 0,
  MaxRotatingSpeed DECIMAL(18,3) NOT NULL DEFAULT 0,
  CreateTime DATETIME NULL,
  UpdateTime DATETIME NULL,
  UNIQUE KEY UK_Formula (FormulaCode)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='Production';

-- 配方明细（称量项）：ScaleNo 磅秤，StepNo 排料段序
CREATE TABLE IF NOT EXISTS FormulaEntry (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  MFormulaGUID VARCHAR(50) NOT NULL,
  MaterialNo VARCHAR(50) NOT NULL,
  ScaleNo INT NOT NULL DEFAULT 1,
  StepNo INT NOT NULL DEFAULT 1,
  MaterialWeight DECIMAL(18,3) NOT NULL DEFAULT 0,
  Speed1 DECIMAL(18,3) NOT NULL DEFAULT 0,
  DropDiff DECIMAL(18,3) NOT NULL DEFAULT 0,
  Tolerance DECIMAL(18,3) NOT NULL DEFAULT 0,
  Inch DECIMAL(18,3) NOT NULL DEFAULT 0,
  WeighingSequenceNo INT NOT NULL DEFAULT 0,
  CreateTime DATETIME NULL,
  UpdateTime DATETIME NULL,
  KEY IX_FormulaEntry (MFormulaGUID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='Production';

-- 配方工艺步骤；MixerType '' 一般，'HM' 高混，'LM' 低混；ConfigCode IN0/IN1/IN2 为入料步骤
CREATE TABLE IF NOT EXISTS FormulaProcess (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  MFormulaGUID VARCHAR(50) NOT NULL,
  MixerType VARCHAR(10) NOT NULL DEFAULT '',
  SN INT NOT NULL DEFAULT 0,
  StepNo INT NULL,
  ConfigCode VARCHAR(20) NOT NULL DEFAULT '',
  ActionID INT NOT NULL DEFAULT 0,
  MixingTime DECIMAL(18,3) NOT NULL DEFAULT 0,
  MixingTemp DECIMAL(18,3) NOT NULL DEFAULT 0,
  RotateSpeed DECIMAL(18,3) NOT NULL DEFAULT 0,
  Pressure DECIMAL(18,3) NOT NULL DEFAULT 0,
  PlatformID INT NOT NULL DEFAULT 0,
  ClosingConditionID INT NOT NULL DEFAULT 0,
  HighLowSpeedID INT NOT NULL DEFAULT 0,
  TurningTimes INT NOT NULL DEFAULT 0,
  RisingTime DECIMAL(18,3) NOT NULL DEFAULT 0,
  FallingTime DECIMAL(18,3) NOT NULL DEFAULT 0,
  KEY IX_FormulaProcess (MFormulaGUID, MixerType, SN)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='Production';

-- 排料路线：配方各段序、各磅秤的排料间隔
CREATE TABLE IF NOT EXISTS FormulaBlowdown (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  MFormulaGUID VARCHAR(50) NOT NULL,
  StepNo INT NOT NULL,
  ScaleNo INT NOT NULL,
  `Interval` DECIMAL(18,3) NOT NULL DEFAULT 0,
  UNIQUE KEY UK_FormulaBlowdown (MFormulaGUID, StepNo, ScaleNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='Production';

-- 工艺设定项：ConfigGroup A 动作，B 结束条件，C 平台，R 结束条件兼平台，H 高混动作，S 转速；SN 见 B_Formula
CREATE TABLE IF NOT EXISTS ProcessConfig (
  id INT NOT NULL PRIMARY KEY,
  ConfigGroup VARCHAR(5) NOT NULL,
  ConfigCode VARCHAR(20) NOT NULL DEFAULT '',
  ConfigName VARCHAR(100) NOT NULL,
  SN INT NOT NULL DEFAULT 0,
  WordCode VARCHAR(50) NOT NULL DEFAULT ''
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 物料；PartClass 见词库 PartClass 组
CREATE TABLE IF NOT EXISTS Parts (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  PartNo VARCHAR(50) NOT NULL,
  PartName VARCHAR(100) NOT NULL DEFAULT '',
  PartClass VARCHAR(10) NOT NULL DEFAULT '5',
  Units VARCHAR(10) NOT NULL DEFAULT 'kg',
  UnitBagWeight DECIMAL(18,3) NOT NULL DEFAULT 0,
  UnitBarcodeWeight DECIMAL(18,3) NOT NULL DEFAULT 0,
  BarcodeFormat VARCHAR(100) NULL,
  UsefulLife INT NOT NULL DEFAULT 0,
  Notes VARCHAR(200) NULL,
  ValidFlag TINYINT(1) NOT NULL DEFAULT 1,
  EditTime DATETIME NULL,
  UNIQUE KEY UK_Parts (PartNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 料桶与进料管道：ChannelType 磅秤号，ChannelNo 管道号，PlcBucketNo PLC 料桶号，MaterialQty 库存，Barcode 当前物料条码
CREATE TABLE IF NOT EXISTS Buckets (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  MachineID INT NOT NULL DEFAULT 1,
  AreaNo INT NOT NULL DEFAULT 0,
  BucketGroup VARCHAR(20) NOT NULL DEFAULT '',
  BucketNo INT NOT NULL DEFAULT 0,
  PlcBucketNo INT NOT NULL DEFAULT 0,
  ChannelType VARCHAR(10) NOT NULL DEFAULT '',
  ChannelNo INT NOT NULL DEFAULT 0,
  PartNo VARCHAR(50) NULL,
  MaterialQty DECIMAL(18,3) NOT NULL DEFAULT 0,
  Barcode VARCHAR(100) NULL,
  UpdateTime DATETIME NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 词库：下拉列表用的词（WordCode, WordName）
CREATE TABLE IF NOT EXISTS WordBank (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  WordGroup VARCHAR(50) NOT NULL,
  WordType INT NOT NULL DEFAULT 3,
  WordCode VARCHAR(50) NOT NULL,
  WordName VARCHAR(100) NOT NULL DEFAULT '',
  SortID INT NOT NULL DEFAULT 0,
  UNIQUE KEY UK_WordBank (WordGroup, WordCode)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 多语言文字：FormName 为窗体名的是该窗体控件的文字，FormName 为空的是公用词条（W0001…、报警、工艺）
CREATE TABLE IF NOT EXISTS MultiLanguage (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  FormName VARCHAR(100) NOT NULL DEFAULT '',
  ControlName VARCHAR(100) NOT NULL,
  LanguageCode VARCHAR(10) NOT NULL,
  ControlText VARCHAR(500) NOT NULL DEFAULT '',
  UNIQUE KEY UK_MultiLanguage (FormName, ControlName, LanguageCode),
  KEY IX_MultiLanguage_Text (ControlText(100))
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 词条分组（如 ProcessConfigTable：工艺设定项的词条）
CREATE TABLE IF NOT EXISTS WordCodeGroup (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  GroupName VARCHAR(50) NOT NULL,
  Code VARCHAR(50) NOT NULL,
  ControlName VARCHAR(100) NOT NULL,
  UNIQUE KEY UK_WordCodeGroup (GroupName, Code)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 报警记录
CREATE TABLE IF NOT EXISTS AlarmLog (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  AlarmTime DATETIME NOT NULL,
  AlarmGroup VARCHAR(20) NULL,
  AlarmCode VARCHAR(500) NULL,
  AlarmMsg VARCHAR(500) NULL,
  WorkOrderNo VARCHAR(50) NULL,
  Batch INT NOT NULL DEFAULT 0,
  KEY IX_AlarmLog (AlarmTime)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='Production';

-- 操作日志：每个修改的字段一行
CREATE TABLE IF NOT EXISTS OperationLog (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  OperatingForm VARCHAR(50) NULL,
  OperatingType VARCHAR(50) NULL,
  OperatingContent VARCHAR(200) NULL,
  Field VARCHAR(100) NOT NULL DEFAULT '',
  OldValue VARCHAR(500) NULL,
  NewValue VARCHAR(500) NULL,
  Operator VARCHAR(50) NULL,
  OperatingTime DATETIME NOT NULL,
  KEY IX_OperationLog (OperatingTime)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='Production';

-- 班别：当天 0 点起的分钟数，结束大于 1440 时跨到次日
CREATE TABLE IF NOT EXISTS Shifts (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  ShiftName VARCHAR(50) NOT NULL,
  StartTimeMinutes INT NOT NULL,
  EndTimeMinutes INT NOT NULL,
  UNIQUE KEY UK_Shifts (ShiftName)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 配置（B_AppConfig）与基础资料变更标记（BasicDataChange）
CREATE TABLE IF NOT EXISTS SysConfig (
  ConfigKey VARCHAR(50) NOT NULL PRIMARY KEY,
  ConfigValue VARCHAR(500) NULL,
  UpdateTime DATETIME NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 各磅秤的默认下料参数
CREATE TABLE IF NOT EXISTS DefaultParameter (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  ScaleNo INT NOT NULL,
  Speed2 DECIMAL(18,3) NOT NULL DEFAULT 0,
  Speed1 DECIMAL(18,3) NOT NULL DEFAULT 0,
  DropDiff DECIMAL(18,3) NOT NULL DEFAULT 0,
  Tolerance DECIMAL(18,3) NOT NULL DEFAULT 0,
  Inch DECIMAL(18,3) NOT NULL DEFAULT 0,
  UNIQUE KEY UK_DefaultParameter (ScaleNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 菜单所需的用户等级（工厂设置）；IsSub 1 为子窗体中设置的菜单
CREATE TABLE IF NOT EXISTS MenuLevels (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  MenuName VARCHAR(50) NOT NULL,
  MenuHeader VARCHAR(100) NOT NULL DEFAULT '',
  LevelID INT NOT NULL DEFAULT 0,
  IsSub TINYINT(1) NOT NULL DEFAULT 0,
  UNIQUE KEY UK_MenuLevels (MenuName)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------------------------------------------
-- Seed rows
-- ---------------------------------------------------------------------------------------------------
INSERT IGNORE INTO WordBank (WordGroup, WordType, WordCode, WordName, SortID) VALUES
  ('Units', 3, 'kg', 'kg', 1), ('Units', 3, 'g', 'g', 2),
  ('DateRange', 3, '1', '今天', 1), ('DateRange', 3, '3', '近三天', 2), ('DateRange', 3, '7', '近一周', 3), ('DateRange', 3, '30', '近一月', 4),
  ('PartClass', 3, '2', '小料包', 1), ('PartClass', 3, '5', '色母', 2),
  ('BlowdownStep', 1, '1', '1', 1), ('BlowdownStep', 1, '2', '2', 2), ('BlowdownStep', 1, '3', '3', 3), ('BlowdownStep', 1, '4', '4', 4),
  ('BlowdownStep', 1, '5', '5', 5), ('BlowdownStep', 1, '6', '6', 6), ('BlowdownStep', 1, '7', '7', 7), ('BlowdownStep', 1, '8', '8', 8), ('BlowdownStep', 1, '9', '9', 9);

INSERT IGNORE INTO ProcessConfig (id, ConfigGroup, ConfigCode, ConfigName, SN, WordCode) VALUES
  (1, 'A', 'IN0', '手动投料', 1, 'PC_IN0'), (2, 'A', 'IN1', '固定入料', 2, 'PC_IN1'), (3, 'A', 'IN2', '浮动入料', 3, 'PC_IN2'),
  (10, 'A', 'PRE', '设定压力', 10, 'PC_PRE'), (11, 'A', 'MIX', '混炼', 11, 'PC_MIX'), (24, 'A', 'OUT', '排料', 24, 'PC_OUT'),
  (31, 'B', 'T', '时间到', 1, 'PC_T'), (32, 'B', 'TP', '温度到', 2, 'PC_TP'), (33, 'B', 'TOR', '时间或温度到', 3, 'PC_TOR'), (34, 'B', 'TAND', '时间且温度到', 4, 'PC_TAND'),
  (41, 'C', 'M', '大磅秤', 1, 'PC_M'), (42, 'C', 'A', '小磅秤', 2, 'PC_A'), (43, 'C', 'MA', '复合', 3, 'PC_MA'), (44, 'C', 'S', '搅拌', 4, 'PC_S'),
  (51, 'H', 'H1', '高混', 1, 'PC_H1'), (52, 'H', 'L0', '低混入料', 2, 'PC_L0'), (53, 'H', 'L1', '低混排料', 3, 'PC_L1'), (54, 'H', 'OUT', '高混排料', 24, 'PC_HOUT'),
  (61, 'S', 'L', '低速', 1, 'PC_SL'), (62, 'S', 'H', '高速', 2, 'PC_SH');

INSERT IGNORE INTO WordCodeGroup (GroupName, Code, ControlName)
  SELECT 'ProcessConfigTable', WordCode, WordCode FROM ProcessConfig;
INSERT IGNORE INTO MultiLanguage (FormName, ControlName, LanguageCode, ControlText)
  SELECT '', WordCode, 'zh-CN', ConfigName FROM ProcessConfig;

INSERT IGNORE INTO Shifts (ShiftName, StartTimeMinutes, EndTimeMinutes) VALUES ('早班', 480, 1200), ('晚班', 1200, 1920);

INSERT IGNORE INTO DefaultParameter (ScaleNo) VALUES (1), (2), (3);

-- 公用词条（窗体以 dtLang 读取的 W 码）
INSERT IGNORE INTO MultiLanguage (FormName, ControlName, LanguageCode, ControlText) VALUES
  ('', 'W0017', 'zh-CN', '该料号已关联配方资料,无法删除!'),
  ('', 'W0023', 'zh-CN', '单位条码重量必须为数字格式'),
  ('', 'W0025', 'zh-CN', '质保期必须为数字格式'),
  ('', 'W0026', 'zh-CN', '该物料编号已存在,无法重复增加!'),
  ('', 'W0027', 'zh-CN', '物料编号不可为空'),
  ('', 'W0028', 'zh-CN', '物料名称不可为空'),
  ('', 'W0044', 'zh-CN', '确定删除配方:'),
  ('', 'W0045', 'zh-CN', '该配方已关联生产资料,无法删除!'),
  ('', 'W0046', 'zh-CN', '确定删除该配方项？'),
  ('', 'W0047', 'zh-CN', '请输入正确格式的重量值'),
  ('', 'W0056', 'zh-CN', '该配方编号已存在,无法重复增加!'),
  ('', 'W0113', 'zh-CN', '确认删除该工单?'),
  ('', 'W0114', 'zh-CN', '工单已生产,不可删除'),
  ('', 'W0115', 'zh-CN', '工单已完工,无法修改目标批次'),
  ('', 'W0116', 'zh-CN', '工单当前状态不可结案'),
  ('', 'W0140', 'zh-CN', '执行成功'),
  ('', 'W0172', 'zh-CN', '执行失败'),
  ('', 'W0177', 'zh-CN', '个配方导入成功'),
  ('', 'W0231', 'zh-CN', '修改失败:相同物料的排料段序相同'),
  ('', 'W0232', 'zh-CN', '删除入料动作须先删除配方对应的项次'),
  ('', 'W0256', 'zh-CN', '校准'),
  ('', 'W0275', 'zh-CN', '修改失败:排料段序不连续'),
  ('', 'W0419', 'zh-CN', '未生产的工单不可派工至包装秤'),
  ('', 'W0630', 'zh-CN', '工艺最后一步必须为排料'),
  ('', 'W0631', 'zh-CN', '粉体不可使用浮动入料'),
  ('', 'W0737', 'zh-CN', '步序{0}:工艺不正确'),
  ('', 'W0820', 'zh-CN', '配方明细的原料重量应大于0'),
  ('', 'W0821', 'zh-CN', '配方编号只能包含字母、数字、中线和下划线且必须以字母或数字开头'),
  ('', 'W0822', 'zh-CN', '物料编号只能包含字母、数字、中线和下划线且必须以字母或数字开头'),
  ('', 'W0850', 'zh-CN', '缺少可打印的数据'),
  ('', 'W0903', 'zh-CN', '曲线1为空'),
  ('', 'W0904', 'zh-CN', '曲线2为空'),
  ('', 'W1129', 'zh-CN', '校秤'),
  ('', 'W1161', 'zh-CN', '请选择磅秤'),
  ('', 'W1162', 'zh-CN', '校秤前请将磅秤排空，确认是否排空？'),
  ('', 'W1163', 'zh-CN', '主磅有残料，是否继续？'),
  ('', 'W1164', 'zh-CN', '副磅有残料，是否继续？'),
  ('', 'W1165', 'zh-CN', '液磅有残料，是否继续？'),
  ('', 'W0055', 'zh-CN', '请输入配方编号'),
  ('', 'W0983', 'zh-CN', '色母'),
  ('', 'W0984', 'zh-CN', '小料包'),
  ('', 'W1168', 'zh-CN', '合格'),
  ('', 'W1169', 'zh-CN', '不合格'),
  ('', 'W0518', 'en-US', 'Formula No:'),
  ('', 'W0574', 'en-US', 'W/O No:'),
  ('', 'W0575', 'en-US', 'Batch:'),
  ('', 'W0577', 'en-US', 'Pressure'),
  ('', 'W0578', 'en-US', 'Speed'),
  ('', 'W0579', 'en-US', 'Temperature'),
  ('', 'W0580', 'en-US', 'Power'),
  ('', 'W0581', 'en-US', 'Current'),
  ('', 'W0586', 'en-US', 'Formula Name:'),
  ('', 'W0750', 'en-US', 'Begin time:'),
  ('', 'W0751', 'en-US', 'Finish time:'),
  ('', 'W0946', 'en-US', 'Lowest temperature:'),
  ('', 'W0947', 'en-US', 'Highest temperature:'),
  ('', 'W0983', 'en-US', 'Colorant'),
  ('', 'W0984', 'en-US', 'Small bag'),
  ('', 'W1168', 'en-US', 'Pass'),
  ('', 'W1169', 'en-US', 'Fail');

-- 报表设计-列显示（frm_ReportView）：XML/ReportColumnDisplay.xml 各表（报表窗体名 + 表格名）的报表名称
INSERT IGNORE INTO MultiLanguage (FormName, ControlName, LanguageCode, ControlText) VALUES
  ('frm_ReportView', 'frm_Rpt_WeighingRecorddgvWeighing', 'zh-CN', '称量记录'),
  ('frm_ReportView', 'frm_Rpt_FractionalWeighingRecorddgvWeighing', 'zh-CN', '碎片化称量记录'),
  ('frm_ReportView', 'frm_Rpt_ErrorLogdgvErrorLog', 'zh-CN', '报警记录'),
  ('frm_ReportView', 'frm_Rpt_WorkOrderBatchdgvWorkOrderBatch', 'zh-CN', '生产配料记录'),
  ('frm_ReportView', 'frm_Rpt_WeighingRecheckRecorddgvWeighing', 'zh-CN', '复称记录'),
  ('frm_ReportView', 'frm_Rpt_DataAnalysedgvCropDay', 'zh-CN', '数据分析-日产量'),
  ('frm_ReportView', 'frm_Rpt_DataAnalysedgvCropHour', 'zh-CN', '数据分析-小时产量'),
  ('frm_ReportView', 'frm_Rpt_DataAnalysedgvMaterialUseAnalyse', 'zh-CN', '数据分析-原料用量'),
  ('frm_ReportView', 'frm_Rpt_TRSDataRecorddgvTRS_Parameter', 'zh-CN', 'TRS参数记录'),
  ('frm_ReportView', 'frm_Rpt_TRSDataRecorddgvTRS_StepData', 'zh-CN', 'TRS步序数据'),
  ('frm_ReportView', 'frm_Rpt_AutoCalibrateRecorddgvAutoCalibrate', 'zh-CN', '自动校秤记录'),
  ('frm_ReportView', 'frm_Rpt_OperationLogdgvOperationLog', 'zh-CN', '操作记录');
