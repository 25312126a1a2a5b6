-- Schema of the program's database (MariaDB). Loaded by .ci/run and the README: mysql < AMMWS.sql
CREATE DATABASE IF NOT EXISTS AMMWS CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS 'aws'@'localhost' IDENTIFIED BY 'aws';
-- The program also creates the half-year process databases AMMWSyyyy0101/0701.
GRANT ALL PRIVILEGES ON *.* TO 'aws'@'localhost';
FLUSH PRIVILEGES;
USE AMMWS;
