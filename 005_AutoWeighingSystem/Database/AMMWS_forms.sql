-- Tables that the production-data forms add (班组). Re-runnable: mysql < AMMWS_forms.sql (after AMMWS.sql).
-- The chosen tank group of frm_MultiTankChoice is kept in SysConfig (ConfigKey 'TankGroup').
USE AMMWS;

-- 班组（frm_Groups）
CREATE TABLE IF NOT EXISTS `Groups` (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  GroupNo VARCHAR(50) NOT NULL,
  GroupName VARCHAR(100) NOT NULL DEFAULT '',
  UNIQUE KEY UK_Groups (GroupNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
