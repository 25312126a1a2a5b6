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

-- 报表表格的列标题（FrmTemp2.SetLanguage 以 窗体名 + 列名 查找），及操作日志所记词条码的文字（B_OperationLog.GetOperationLog）
INSERT IGNORE INTO MultiLanguage (FormName, ControlName, LanguageCode, ControlText) VALUES
  ('frm_Rpt_ErrorLog', 'AlarmTime', 'zh-CN', '报警时间'), ('frm_Rpt_ErrorLog', 'AlarmGroup', 'zh-CN', '报警分组'),
  ('frm_Rpt_ErrorLog', 'AlarmCode', 'zh-CN', '报警代码'), ('frm_Rpt_ErrorLog', 'AlarmMsg', 'zh-CN', '报警内容'),
  ('frm_Rpt_ErrorLog', 'WorkOrderNo', 'zh-CN', '工单编号'), ('frm_Rpt_ErrorLog', 'Batch', 'zh-CN', '批次'),
  ('frm_Rpt_WorkOrderBatch', 'CompletionTime', 'zh-CN', '完成时间'), ('frm_Rpt_WorkOrderBatch', 'WorkOrderNo', 'zh-CN', '工单编号'),
  ('frm_Rpt_WorkOrderBatch', 'LineID', 'zh-CN', '产线'), ('frm_Rpt_WorkOrderBatch', 'FormulaCode', 'zh-CN', '配方编号'),
  ('frm_Rpt_WorkOrderBatch', 'Batch', 'zh-CN', '批次'), ('frm_Rpt_WorkOrderBatch', 'BatchWeight', 'zh-CN', '批次重量'),
  ('frm_Rpt_OperationLog', 'OperatingForm', 'zh-CN', '操作画面'), ('frm_Rpt_OperationLog', 'OperatingType', 'zh-CN', '操作类型'),
  ('frm_Rpt_OperationLog', 'OperatingContent', 'zh-CN', '操作内容'), ('frm_Rpt_OperationLog', 'Field', 'zh-CN', '字段'),
  ('frm_Rpt_OperationLog', 'OldValue', 'zh-CN', '旧值'), ('frm_Rpt_OperationLog', 'NewValue', 'zh-CN', '新值'),
  ('frm_Rpt_OperationLog', 'Operator', 'zh-CN', '操作人'), ('frm_Rpt_OperationLog', 'OperatingTime', 'zh-CN', '操作时间'),
  ('', 'W0202', 'zh-CN', '物料基本资料'), ('', 'W0003', 'zh-CN', '物料编号'),
  ('', 'W1229', 'zh-CN', '新增'), ('', 'W1230', 'zh-CN', '删除'), ('', 'W1231', 'zh-CN', '修改');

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

-- 表格维护窗体（FrmTemp1/FrmTemp2.AddtOperationLog）操作日志中关键列的字段名，各语言
INSERT IGNORE INTO MultiLanguage (FormName, ControlName, LanguageCode, ControlText) VALUES
  ('frm_Materials', 'PartNo', 'zh-CN', '物料编号'), ('frm_Materials', 'PartNo', 'zh-TW', '物料編號'), ('frm_Materials', 'PartNo', 'en-US', 'Material code'), ('frm_Materials', 'PartNo', 'id-ID', 'Kode material'), ('frm_Materials', 'PartNo', 'vi-VN', 'Mã vật liệu'), ('frm_Materials', 'PartNo', 'th-TH', 'รหัสวัตถุดิบ'), ('frm_Materials', 'PartNo', 'es-ES', 'Código de material'),
  ('frm_Formula', 'MaterialNo', 'zh-CN', '物料编号'), ('frm_Formula', 'MaterialNo', 'zh-TW', '物料編號'), ('frm_Formula', 'MaterialNo', 'en-US', 'Material code'), ('frm_Formula', 'MaterialNo', 'id-ID', 'Kode material'), ('frm_Formula', 'MaterialNo', 'vi-VN', 'Mã vật liệu'), ('frm_Formula', 'MaterialNo', 'th-TH', 'รหัสวัตถุดิบ'), ('frm_Formula', 'MaterialNo', 'es-ES', 'Código de material'),
  ('frm_Formula', 'ActionID', 'zh-CN', '动作'), ('frm_Formula', 'ActionID', 'zh-TW', '動作'), ('frm_Formula', 'ActionID', 'en-US', 'Action'), ('frm_Formula', 'ActionID', 'id-ID', 'Aksi'), ('frm_Formula', 'ActionID', 'vi-VN', 'Thao tác'), ('frm_Formula', 'ActionID', 'th-TH', 'การทำงาน'), ('frm_Formula', 'ActionID', 'es-ES', 'Acción'),
  ('frm_TanksConfig', 'BucketNo', 'zh-CN', '料桶号'), ('frm_TanksConfig', 'BucketNo', 'zh-TW', '料桶號'), ('frm_TanksConfig', 'BucketNo', 'en-US', 'Bucket No.'), ('frm_TanksConfig', 'BucketNo', 'id-ID', 'No. ember'), ('frm_TanksConfig', 'BucketNo', 'vi-VN', 'Số thùng liệu'), ('frm_TanksConfig', 'BucketNo', 'th-TH', 'หมายเลขถังวัตถุดิบ'), ('frm_TanksConfig', 'BucketNo', 'es-ES', 'N.º de cubo'),
  ('frm_MaterialBarcode', 'Barcode', 'zh-CN', '条码'), ('frm_MaterialBarcode', 'Barcode', 'zh-TW', '條碼'), ('frm_MaterialBarcode', 'Barcode', 'en-US', 'Barcode'), ('frm_MaterialBarcode', 'Barcode', 'id-ID', 'Barcode'), ('frm_MaterialBarcode', 'Barcode', 'vi-VN', 'Mã vạch'), ('frm_MaterialBarcode', 'Barcode', 'th-TH', 'บาร์โค้ด'), ('frm_MaterialBarcode', 'Barcode', 'es-ES', 'Código de barras'),
  ('frm_WorkingParameterModify', 'WorkOrderNo', 'zh-CN', '工单编号'), ('frm_WorkingParameterModify', 'WorkOrderNo', 'zh-TW', '工單編號'), ('frm_WorkingParameterModify', 'WorkOrderNo', 'en-US', 'Work order No.'), ('frm_WorkingParameterModify', 'WorkOrderNo', 'id-ID', 'No. perintah kerja'), ('frm_WorkingParameterModify', 'WorkOrderNo', 'vi-VN', 'Số lệnh sản xuất'), ('frm_WorkingParameterModify', 'WorkOrderNo', 'th-TH', 'หมายเลขใบสั่งงาน'), ('frm_WorkingParameterModify', 'WorkOrderNo', 'es-ES', 'N.º de orden de trabajo'),
  ('frm_FormulaBlowdown', 'ScaleNo', 'zh-CN', '磅秤序号'), ('frm_FormulaBlowdown', 'ScaleNo', 'zh-TW', '磅秤序號'), ('frm_FormulaBlowdown', 'ScaleNo', 'en-US', 'Scale No.'), ('frm_FormulaBlowdown', 'ScaleNo', 'id-ID', 'No. timbangan'), ('frm_FormulaBlowdown', 'ScaleNo', 'vi-VN', 'Số cân'), ('frm_FormulaBlowdown', 'ScaleNo', 'th-TH', 'หมายเลขเครื่องชั่ง'), ('frm_FormulaBlowdown', 'ScaleNo', 'es-ES', 'N.º de báscula'),
  ('frm_Shifts', 'ShiftName', 'zh-CN', '班别'), ('frm_Shifts', 'ShiftName', 'zh-TW', '班別'), ('frm_Shifts', 'ShiftName', 'en-US', 'Shift'), ('frm_Shifts', 'ShiftName', 'id-ID', 'Shift'), ('frm_Shifts', 'ShiftName', 'vi-VN', 'Ca'), ('frm_Shifts', 'ShiftName', 'th-TH', 'กะ'), ('frm_Shifts', 'ShiftName', 'es-ES', 'Turno'),
  ('frm_Groups', 'GroupNo', 'zh-CN', '班组编号'), ('frm_Groups', 'GroupNo', 'zh-TW', '班組編號'), ('frm_Groups', 'GroupNo', 'en-US', 'Team No.'), ('frm_Groups', 'GroupNo', 'id-ID', 'No. regu'), ('frm_Groups', 'GroupNo', 'vi-VN', 'Số tổ'), ('frm_Groups', 'GroupNo', 'th-TH', 'หมายเลขทีม'), ('frm_Groups', 'GroupNo', 'es-ES', 'N.º de equipo');

-- 报表设计-列显示（frm_ReportView）的报表名称：其他各语言
INSERT IGNORE INTO MultiLanguage (FormName, ControlName, LanguageCode, ControlText) VALUES
  ('frm_ReportView', 'frm_Rpt_WeighingRecorddgvWeighing', 'zh-TW', '稱量記錄'), ('frm_ReportView', 'frm_Rpt_WeighingRecorddgvWeighing', 'en-US', 'Weighing records'), ('frm_ReportView', 'frm_Rpt_WeighingRecorddgvWeighing', 'id-ID', 'Catatan penimbangan'), ('frm_ReportView', 'frm_Rpt_WeighingRecorddgvWeighing', 'vi-VN', 'Bản ghi cân'), ('frm_ReportView', 'frm_Rpt_WeighingRecorddgvWeighing', 'th-TH', 'บันทึกการชั่ง'), ('frm_ReportView', 'frm_Rpt_WeighingRecorddgvWeighing', 'es-ES', 'Registros de pesaje'),
  ('frm_ReportView', 'frm_Rpt_FractionalWeighingRecorddgvWeighing', 'zh-TW', '碎片化稱量記錄'), ('frm_ReportView', 'frm_Rpt_FractionalWeighingRecorddgvWeighing', 'en-US', 'Fractional weighing records'), ('frm_ReportView', 'frm_Rpt_FractionalWeighingRecorddgvWeighing', 'id-ID', 'Catatan penimbangan bertahap'), ('frm_ReportView', 'frm_Rpt_FractionalWeighingRecorddgvWeighing', 'vi-VN', 'Bản ghi cân từng lần'), ('frm_ReportView', 'frm_Rpt_FractionalWeighingRecorddgvWeighing', 'th-TH', 'บันทึกการชั่งแยกย่อย'), ('frm_ReportView', 'frm_Rpt_FractionalWeighingRecorddgvWeighing', 'es-ES', 'Registros de pesaje fraccionado'),
  ('frm_ReportView', 'frm_Rpt_ErrorLogdgvErrorLog', 'zh-TW', '報警記錄'), ('frm_ReportView', 'frm_Rpt_ErrorLogdgvErrorLog', 'en-US', 'Alarm records'), ('frm_ReportView', 'frm_Rpt_ErrorLogdgvErrorLog', 'id-ID', 'Catatan alarm'), ('frm_ReportView', 'frm_Rpt_ErrorLogdgvErrorLog', 'vi-VN', 'Bản ghi cảnh báo'), ('frm_ReportView', 'frm_Rpt_ErrorLogdgvErrorLog', 'th-TH', 'บันทึกการแจ้งเตือน'), ('frm_ReportView', 'frm_Rpt_ErrorLogdgvErrorLog', 'es-ES', 'Registros de alarmas'),
  ('frm_ReportView', 'frm_Rpt_WorkOrderBatchdgvWorkOrderBatch', 'zh-TW', '生產配料記錄'), ('frm_ReportView', 'frm_Rpt_WorkOrderBatchdgvWorkOrderBatch', 'en-US', 'Production batching records'), ('frm_ReportView', 'frm_Rpt_WorkOrderBatchdgvWorkOrderBatch', 'id-ID', 'Catatan batching produksi'), ('frm_ReportView', 'frm_Rpt_WorkOrderBatchdgvWorkOrderBatch', 'vi-VN', 'Bản ghi phối liệu sản xuất'), ('frm_ReportView', 'frm_Rpt_WorkOrderBatchdgvWorkOrderBatch', 'th-TH', 'บันทึกการผสมวัตถุดิบ'), ('frm_ReportView', 'frm_Rpt_WorkOrderBatchdgvWorkOrderBatch', 'es-ES', 'Registros de dosificación'),
  ('frm_ReportView', 'frm_Rpt_WeighingRecheckRecorddgvWeighing', 'zh-TW', '複稱記錄'), ('frm_ReportView', 'frm_Rpt_WeighingRecheckRecorddgvWeighing', 'en-US', 'Re-weighing records'), ('frm_ReportView', 'frm_Rpt_WeighingRecheckRecorddgvWeighing', 'id-ID', 'Catatan penimbangan ulang'), ('frm_ReportView', 'frm_Rpt_WeighingRecheckRecorddgvWeighing', 'vi-VN', 'Bản ghi cân lại'), ('frm_ReportView', 'frm_Rpt_WeighingRecheckRecorddgvWeighing', 'th-TH', 'บันทึกการชั่งซ้ำ'), ('frm_ReportView', 'frm_Rpt_WeighingRecheckRecorddgvWeighing', 'es-ES', 'Registros de repesaje'),
  ('frm_ReportView', 'frm_Rpt_DataAnalysedgvCropDay', 'zh-TW', '數據分析-日產量'), ('frm_ReportView', 'frm_Rpt_DataAnalysedgvCropDay', 'en-US', 'Data analysis - daily output'), ('frm_ReportView', 'frm_Rpt_DataAnalysedgvCropDay', 'id-ID', 'Analisis data - produksi harian'), ('frm_ReportView', 'frm_Rpt_DataAnalysedgvCropDay', 'vi-VN', 'Phân tích dữ liệu - sản lượng ngày'), ('frm_ReportView', 'frm_Rpt_DataAnalysedgvCropDay', 'th-TH', 'วิเคราะห์ข้อมูล - ผลผลิตรายวัน'), ('frm_ReportView', 'frm_Rpt_DataAnalysedgvCropDay', 'es-ES', 'Análisis de datos - producción diaria'),
  ('frm_ReportView', 'frm_Rpt_DataAnalysedgvCropHour', 'zh-TW', '數據分析-小時產量'), ('frm_ReportView', 'frm_Rpt_DataAnalysedgvCropHour', 'en-US', 'Data analysis - hourly output'), ('frm_ReportView', 'frm_Rpt_DataAnalysedgvCropHour', 'id-ID', 'Analisis data - produksi per jam'), ('frm_ReportView', 'frm_Rpt_DataAnalysedgvCropHour', 'vi-VN', 'Phân tích dữ liệu - sản lượng theo giờ'), ('frm_ReportView', 'frm_Rpt_DataAnalysedgvCropHour', 'th-TH', 'วิเคราะห์ข้อมูล - ผลผลิตรายชั่วโมง'), ('frm_ReportView', 'frm_Rpt_DataAnalysedgvCropHour', 'es-ES', 'Análisis de datos - producción por hora'),
  ('frm_ReportView', 'frm_Rpt_DataAnalysedgvMaterialUseAnalyse', 'zh-TW', '數據分析-原料用量'), ('frm_ReportView', 'frm_Rpt_DataAnalysedgvMaterialUseAnalyse', 'en-US', 'Data analysis - material usage'), ('frm_ReportView', 'frm_Rpt_DataAnalysedgvMaterialUseAnalyse', 'id-ID', 'Analisis data - pemakaian material'), ('frm_ReportView', 'frm_Rpt_DataAnalysedgvMaterialUseAnalyse', 'vi-VN', 'Phân tích dữ liệu - lượng nguyên liệu'), ('frm_ReportView', 'frm_Rpt_DataAnalysedgvMaterialUseAnalyse', 'th-TH', 'วิเคราะห์ข้อมูล - ปริมาณการใช้วัตถุดิบ'), ('frm_ReportView', 'frm_Rpt_DataAnalysedgvMaterialUseAnalyse', 'es-ES', 'Análisis de datos - consumo de material'),
  ('frm_ReportView', 'frm_Rpt_TRSDataRecorddgvTRS_Parameter', 'zh-TW', 'TRS參數記錄'), ('frm_ReportView', 'frm_Rpt_TRSDataRecorddgvTRS_Parameter', 'en-US', 'TRS parameter records'), ('frm_ReportView', 'frm_Rpt_TRSDataRecorddgvTRS_Parameter', 'id-ID', 'Catatan parameter TRS'), ('frm_ReportView', 'frm_Rpt_TRSDataRecorddgvTRS_Parameter', 'vi-VN', 'Bản ghi tham số TRS'), ('frm_ReportView', 'frm_Rpt_TRSDataRecorddgvTRS_Parameter', 'th-TH', 'บันทึกพารามิเตอร์ TRS'), ('frm_ReportView', 'frm_Rpt_TRSDataRecorddgvTRS_Parameter', 'es-ES', 'Registros de parámetros TRS'),
  ('frm_ReportView', 'frm_Rpt_TRSDataRecorddgvTRS_StepData', 'zh-TW', 'TRS步序數據'), ('frm_ReportView', 'frm_Rpt_TRSDataRecorddgvTRS_StepData', 'en-US', 'TRS step data'), ('frm_ReportView', 'frm_Rpt_TRSDataRecorddgvTRS_StepData', 'id-ID', 'Data langkah TRS'), ('frm_ReportView', 'frm_Rpt_TRSDataRecorddgvTRS_StepData', 'vi-VN', 'Dữ liệu bước TRS'), ('frm_ReportView', 'frm_Rpt_TRSDataRecorddgvTRS_StepData', 'th-TH', 'ข้อมูลขั้นตอน TRS'), ('frm_ReportView', 'frm_Rpt_TRSDataRecorddgvTRS_StepData', 'es-ES', 'Datos de pasos TRS'),
  ('frm_ReportView', 'frm_Rpt_AutoCalibrateRecorddgvAutoCalibrate', 'zh-TW', '自動校秤記錄'), ('frm_ReportView', 'frm_Rpt_AutoCalibrateRecorddgvAutoCalibrate', 'en-US', 'Automatic calibration records'), ('frm_ReportView', 'frm_Rpt_AutoCalibrateRecorddgvAutoCalibrate', 'id-ID', 'Catatan kalibrasi otomatis'), ('frm_ReportView', 'frm_Rpt_AutoCalibrateRecorddgvAutoCalibrate', 'vi-VN', 'Bản ghi hiệu chuẩn tự động'), ('frm_ReportView', 'frm_Rpt_AutoCalibrateRecorddgvAutoCalibrate', 'th-TH', 'บันทึกการสอบเทียบอัตโนมัติ'), ('frm_ReportView', 'frm_Rpt_AutoCalibrateRecorddgvAutoCalibrate', 'es-ES', 'Registros de calibración automática'),
  ('frm_ReportView', 'frm_Rpt_OperationLogdgvOperationLog', 'zh-TW', '操作記錄'), ('frm_ReportView', 'frm_Rpt_OperationLogdgvOperationLog', 'en-US', 'Operation log'), ('frm_ReportView', 'frm_Rpt_OperationLogdgvOperationLog', 'id-ID', 'Catatan operasi'), ('frm_ReportView', 'frm_Rpt_OperationLogdgvOperationLog', 'vi-VN', 'Nhật ký thao tác'), ('frm_ReportView', 'frm_Rpt_OperationLogdgvOperationLog', 'th-TH', 'บันทึกการใช้งาน'), ('frm_ReportView', 'frm_Rpt_OperationLogdgvOperationLog', 'es-ES', 'Registro de operaciones');

-- ---------------------------------------------------------------------------
-- Production and report tables of AMMWS (work orders, weighing records, process records, data collection).
-- Re-runnable.
-- Tables whose comment is 'ProcessDataBase' are copied by B_Common.CreateProcessDataBase into the
-- half-year process databases AMMWSyyyy0101 / AMMWSyyyy0701, where B_Process writes them.
-- 'Production' tables are cleared with the other production data by B_Config.ClearDatabase.
USE AMMWS;

-- The WorkOrder table itself is in AMMWS.sql.

-- 称量记录（每批每个原料一行）
CREATE TABLE IF NOT EXISTS WeighingRecord (
  id INT AUTO_INCREMENT PRIMARY KEY,
  WorkOrderNo VARCHAR(50) NOT NULL,
  Batch INT NOT NULL,
  ScaleNo VARCHAR(10) NOT NULL DEFAULT '',
  AreaNo INT NOT NULL DEFAULT 0,
  BucketNo INT NOT NULL DEFAULT 0,
  BucketGroupNo VARCHAR(20) NOT NULL DEFAULT '',
  ChannelNo INT NOT NULL DEFAULT 0,
  MaterialNo VARCHAR(50) NOT NULL DEFAULT '',
  StepNo INT NOT NULL DEFAULT 0,
  WeighingValue DECIMAL(18,3) NOT NULL DEFAULT 0,
  StartTime DATETIME NULL,
  HighSpeedTime INT NOT NULL DEFAULT 0,
  LowSpeedTime INT NOT NULL DEFAULT 0,
  MeasurementIndex INT NOT NULL DEFAULT 0,
  isLastMeter TINYINT(1) NOT NULL DEFAULT 0,
  Barcode VARCHAR(100) NOT NULL DEFAULT '',
  WeighTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY IX_WeighingRecord_WO (WorkOrderNo, Batch),
  KEY IX_WeighingRecord_Time (WeighTime)
) CHARACTER SET utf8mb4 COMMENT 'Production';

-- 即时称量记录（每称完一个原料即写入；胶料扣重也写这里）
CREATE TABLE IF NOT EXISTS RealTimeWeighingRecord (
  id INT AUTO_INCREMENT PRIMARY KEY,
  WorkOrderNo VARCHAR(50) NOT NULL,
  Batch INT NOT NULL,
  ScaleNo VARCHAR(10) NOT NULL DEFAULT '',
  AreaNo INT NOT NULL DEFAULT 0,
  BucketNo INT NOT NULL DEFAULT 0,
  MaterialNo VARCHAR(50) NOT NULL DEFAULT '',
  StepNo INT NOT NULL DEFAULT 0,
  WeighingValue DECIMAL(18,3) NOT NULL DEFAULT 0,
  Barcode VARCHAR(100) NOT NULL DEFAULT '',
  IsRubber TINYINT(1) NOT NULL DEFAULT 0,
  WeighTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY IX_RealTimeWeighingRecord_WO (WorkOrderNo, Batch)
) CHARACTER SET utf8mb4 COMMENT 'Production';

-- 胶料条码
CREATE TABLE IF NOT EXISTS RubberBarcode (
  id INT AUTO_INCREMENT PRIMARY KEY,
  WorkOrderNo VARCHAR(50) NOT NULL,
  Batch INT NOT NULL,
  MaterialNo VARCHAR(50) NOT NULL DEFAULT '',
  Barcode VARCHAR(100) NOT NULL DEFAULT '',
  WeighingValue DECIMAL(18,3) NOT NULL DEFAULT 0,
  CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) CHARACTER SET utf8mb4 COMMENT 'Production';

-- 原料条码（IsUsed：已在秤上用掉）
CREATE TABLE IF NOT EXISTS MaterialBarcode (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Barcode VARCHAR(100) NOT NULL,
  MaterialNo VARCHAR(50) NOT NULL DEFAULT '',
  Weight DECIMAL(18,3) NOT NULL DEFAULT 0,
  ExpiryDate DATE NULL,
  IsUsed TINYINT(1) NOT NULL DEFAULT 0,
  UseTime DATETIME NULL,
  CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  UNIQUE KEY UK_MaterialBarcode (Barcode)
) CHARACTER SET utf8mb4 COMMENT 'Production';

-- 称量复秤记录
CREATE TABLE IF NOT EXISTS WeighingRecheckRecord (
  id INT AUTO_INCREMENT PRIMARY KEY,
  WorkOrderNo VARCHAR(50) NOT NULL,
  Batch INT NOT NULL,
  ScaleNo INT NOT NULL DEFAULT 0,
  StepNo INT NOT NULL DEFAULT 0,
  SettingValue DECIMAL(18,3) NOT NULL DEFAULT 0,
  WeighingValue DECIMAL(18,3) NOT NULL DEFAULT 0,
  RecheckingValue DECIMAL(18,3) NOT NULL DEFAULT 0,
  RecheckingTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY IX_WeighingRecheckRecord_Time (RecheckingTime)
) CHARACTER SET utf8mb4 COMMENT 'Production';

-- 工单完成批次（每完成一批一行）
CREATE TABLE IF NOT EXISTS WorkOrderCompletion (
  id INT AUTO_INCREMENT PRIMARY KEY,
  WorkOrderNo VARCHAR(50) NOT NULL,
  Batch INT NOT NULL,
  BatchWeight DECIMAL(18,3) NOT NULL DEFAULT 0,
  CompletionTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY IX_WorkOrderCompletion_Time (CompletionTime)
) CHARACTER SET utf8mb4 COMMENT 'Production';

-- 自动校秤记录
CREATE TABLE IF NOT EXISTS AutoCheckScaleRecord (
  id INT AUTO_INCREMENT PRIMARY KEY,
  MachineID VARCHAR(20) NOT NULL DEFAULT '',
  RecordNo VARCHAR(30) NOT NULL DEFAULT '',
  CalibrateType INT NOT NULL DEFAULT 0,
  ScaleNo INT NOT NULL DEFAULT 0,
  StandardValue DECIMAL(18,3) NOT NULL DEFAULT 0,
  Tolerance DECIMAL(18,3) NOT NULL DEFAULT 0,
  RealValue DECIMAL(18,3) NOT NULL DEFAULT 0,
  StartTime DATETIME NULL,
  EndTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  IsError TINYINT(1) NOT NULL DEFAULT 0
) CHARACTER SET utf8mb4 COMMENT 'Production';

-- 数据采集（机台属性值，每工单批次每属性一行）
CREATE TABLE IF NOT EXISTS DataCollection (
  id INT AUTO_INCREMENT PRIMARY KEY,
  LineID INT NOT NULL DEFAULT 0,
  MachineType INT NOT NULL DEFAULT 0,
  WorkOrderNo VARCHAR(50) NOT NULL DEFAULT '',
  Batch INT NOT NULL DEFAULT 0,
  AttributeID VARCHAR(50) NOT NULL DEFAULT '',
  AttributeName VARCHAR(100) NOT NULL DEFAULT '',
  AttributeValue VARCHAR(200) NOT NULL DEFAULT '',
  DischargeTemp DECIMAL(18,3) NOT NULL DEFAULT 0,
  CollectTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) CHARACTER SET utf8mb4 COMMENT 'Production';

-- 数据采集实时值与机台状态（每机台每属性一行）
CREATE TABLE IF NOT EXISTS RealTimeDataCollection (
  LineID INT NOT NULL,
  MachineType INT NOT NULL,
  AttributeID VARCHAR(50) NOT NULL,
  WorkOrderNo VARCHAR(50) NOT NULL DEFAULT '',
  Batch INT NOT NULL DEFAULT 0,
  AttributeName VARCHAR(100) NOT NULL DEFAULT '',
  AttributeValue VARCHAR(200) NOT NULL DEFAULT '',
  UpdateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (LineID, MachineType, AttributeID)
) CHARACTER SET utf8mb4 COMMENT 'Production';

-- 工时
CREATE TABLE IF NOT EXISTS ManHours (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Corp VARCHAR(20) NOT NULL DEFAULT '',
  MachineID INT NOT NULL DEFAULT 0,
  WorkOrderNo VARCHAR(50) NOT NULL DEFAULT '',
  Batch INT NOT NULL DEFAULT 0,
  StartTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  EndTime DATETIME NULL,
  KEY IX_ManHours_WO (WorkOrderNo, Batch)
) CHARACTER SET utf8mb4 COMMENT 'Production';

-- 以下为过程库表（注释 ProcessDataBase）：主库中的是建过程库时的样板
CREATE TABLE IF NOT EXISTS ProcessTypeRecord (
  id INT AUTO_INCREMENT PRIMARY KEY,
  WorkOrderNo VARCHAR(50) NOT NULL,
  Batch INT NOT NULL,
  ProcessType INT NOT NULL DEFAULT 0,
  ProcessSN INT NOT NULL DEFAULT 0,
  AttributeGroup VARCHAR(50) NOT NULL DEFAULT '',
  AttributeID VARCHAR(50) NOT NULL DEFAULT '',
  AttributeName VARCHAR(100) NOT NULL DEFAULT '',
  AttributeValue VARCHAR(200) NOT NULL DEFAULT '',
  RecordTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY IX_ProcessTypeRecord_WO (WorkOrderNo, Batch)
) CHARACTER SET utf8mb4 COMMENT 'ProcessDataBase';

CREATE TABLE IF NOT EXISTS ProcessDataCollection (
  id INT AUTO_INCREMENT PRIMARY KEY,
  WorkOrderNo VARCHAR(50) NOT NULL,
  Batch INT NOT NULL,
  LineID INT NOT NULL DEFAULT 0,
  MachineType INT NOT NULL DEFAULT 0,
  ProcessType INT NOT NULL DEFAULT 0,
  AttributeID VARCHAR(50) NOT NULL DEFAULT '',
  AttributeName VARCHAR(100) NOT NULL DEFAULT '',
  AttributeValue VARCHAR(200) NOT NULL DEFAULT '',
  CollectTime DATETIME(3) NOT NULL DEFAULT CURRENT_TIMESTAMP(3),
  KEY IX_ProcessDataCollection_WO (WorkOrderNo, Batch)
) CHARACTER SET utf8mb4 COMMENT 'ProcessDataBase';

CREATE TABLE IF NOT EXISTS TRS_DataCollection (
  id INT AUTO_INCREMENT PRIMARY KEY,
  WorkOrderNo VARCHAR(50) NOT NULL,
  Batch INT NOT NULL,
  CurrentTime DECIMAL(18,3) NOT NULL DEFAULT 0,
  CurrentTemperature DECIMAL(18,3) NOT NULL DEFAULT 0,
  CurrentRotateSpeed DECIMAL(18,3) NOT NULL DEFAULT 0,
  CollectTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY IX_TRS_DataCollection_WO (WorkOrderNo, Batch)
) CHARACTER SET utf8mb4 COMMENT 'ProcessDataBase';

CREATE TABLE IF NOT EXISTS TRS_StepData (
  id INT AUTO_INCREMENT PRIMARY KEY,
  StepIndex INT NOT NULL DEFAULT 0,
  WorkOrderNo VARCHAR(50) NOT NULL,
  Batch INT NOT NULL,
  SetTime DECIMAL(18,3) NOT NULL DEFAULT 0,
  SetTemperature DECIMAL(18,3) NOT NULL DEFAULT 0,
  CurrentTime DECIMAL(18,3) NOT NULL DEFAULT 0,
  CurrentTemperature DECIMAL(18,3) NOT NULL DEFAULT 0,
  CurrentRotateSpeed DECIMAL(18,3) NOT NULL DEFAULT 0,
  TheoreticalTemperature DECIMAL(18,3) NOT NULL DEFAULT 0,
  TheoreticalRotateSpeed DECIMAL(18,3) NOT NULL DEFAULT 0,
  TheoreticalTemperatureRiseSpeed DECIMAL(18,3) NOT NULL DEFAULT 0,
  TemperatureDeviation DECIMAL(18,3) NOT NULL DEFAULT 0,
  TemperatureRiseSpeed DECIMAL(18,3) NOT NULL DEFAULT 0,
  TemperatureRiseSpeedDeviation DECIMAL(18,3) NOT NULL DEFAULT 0,
  RotateSpeedAdd DECIMAL(18,3) NOT NULL DEFAULT 0,
  OutPutRotateSpeed DECIMAL(18,3) NOT NULL DEFAULT 0,
  CollectTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY IX_TRS_StepData_WO (WorkOrderNo, Batch)
) CHARACTER SET utf8mb4 COMMENT 'ProcessDataBase';

CREATE TABLE IF NOT EXISTS TRS_Parameter (
  id INT AUTO_INCREMENT PRIMARY KEY,
  WorkOrderNo VARCHAR(50) NOT NULL,
  Batch INT NOT NULL,
  LowSpeed DECIMAL(18,3) NOT NULL DEFAULT 0,
  LowTime DECIMAL(18,3) NOT NULL DEFAULT 0,
  HighSpeed DECIMAL(18,3) NOT NULL DEFAULT 0,
  HighTime DECIMAL(18,3) NOT NULL DEFAULT 0,
  IntervalTime DECIMAL(18,3) NOT NULL DEFAULT 0,
  RotateSpeedChangeRange DECIMAL(18,3) NOT NULL DEFAULT 0,
  C DECIMAL(18,3) NOT NULL DEFAULT 0,
  Gn DECIMAL(18,3) NOT NULL DEFAULT 0,
  CollectTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY IX_TRS_Parameter_WO (WorkOrderNo, Batch)
) CHARACTER SET utf8mb4 COMMENT 'ProcessDataBase';

-- ---------------------------------------------------------------------------
-- Tables that the production-data forms add (班组). Re-runnable.
-- The chosen tank group of frm_MultiTankChoice is kept in SysConfig (ConfigKey 'TankGroup').
USE AMMWS;

-- 班组（frm_Groups）
CREATE TABLE IF NOT EXISTS `Groups` (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  GroupNo VARCHAR(50) NOT NULL,
  GroupName VARCHAR(100) NOT NULL DEFAULT '',
  UNIQUE KEY UK_Groups (GroupNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------------------
-- Packing scale tables of AMMWS (AutoScale.BLL.AWS.B_PackingScale, used by UserControls/ucPackingScale).
-- Re-runnable.
USE AMMWS;

-- 包装记录（包装秤每包一行）；PackingNo 为该工单的包次，MESUpload 为 1 时已写入 MES 交换表
CREATE TABLE IF NOT EXISTS PackingList (
  id INT AUTO_INCREMENT PRIMARY KEY,
  WorkOrderNo VARCHAR(50) NOT NULL,
  PackingNo INT NOT NULL,
  PackingWeight DECIMAL(18,3) NOT NULL DEFAULT 0,
  Barcode VARCHAR(80) NOT NULL DEFAULT '',
  PackingTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  MESUpload TINYINT(1) NOT NULL DEFAULT 0,
  UNIQUE KEY UK_PackingList (WorkOrderNo, PackingNo)
) CHARACTER SET utf8mb4 COMMENT 'Production';

-- MES 交换表：上传的包装记录（MES 从这里读取）
CREATE TABLE IF NOT EXISTS MES_PackingList (
  id INT AUTO_INCREMENT PRIMARY KEY,
  PackingID INT NOT NULL,
  WorkOrderNo VARCHAR(50) NOT NULL,
  PackingNo INT NOT NULL,
  PackingWeight DECIMAL(18,3) NOT NULL DEFAULT 0,
  Barcode VARCHAR(80) NOT NULL DEFAULT '',
  PackingTime DATETIME NULL,
  UploadTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  UNIQUE KEY UK_MES_PackingList (PackingID)
) CHARACTER SET utf8mb4;

-- MES 交换表：包装秤图控资料（与 LED 板显示的内容相同）
CREATE TABLE IF NOT EXISTS MES_WorkingState (
  Station VARCHAR(50) NOT NULL PRIMARY KEY,
  WorkOrderNo VARCHAR(50) NOT NULL DEFAULT '',
  ProductNo VARCHAR(50) NOT NULL DEFAULT '',
  Batches VARCHAR(50) NOT NULL DEFAULT '',
  PlanWT VARCHAR(50) NOT NULL DEFAULT '',
  AchieveWT VARCHAR(50) NOT NULL DEFAULT '',
  UpdateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) CHARACTER SET utf8mb4;

-- ---------------------------------------------------------------------------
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
