-- Packing scale tables of AMMWS (AutoScale.BLL.AWS.B_PackingScale, used by UserControls/ucPackingScale).
-- Re-runnable: mysql < AMMWS_packing.sql (after AMMWS.sql).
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
