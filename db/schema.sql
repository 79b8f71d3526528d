-- MariaDB stands in for SQL Server. Re-runnable: mysql < db/schema.sql
CREATE DATABASE IF NOT EXISTS odin;
CREATE USER IF NOT EXISTS 'odin'@'localhost' IDENTIFIED BY 'odin';
GRANT ALL ON odin.* TO 'odin'@'localhost';
USE odin;

CREATE TABLE IF NOT EXISTS ClientLoginAndComponentInfo (
    UserID VARCHAR(50) NOT NULL,
    GroupID VARCHAR(50),
    ComponentType VARCHAR(50),
    MACId VARCHAR(50) NOT NULL,
    IPAddress VARCHAR(50),
    LastLoginTime VARCHAR(50),
    ServerName VARCHAR(100),
    CompName VARCHAR(200) NOT NULL,
    CompVersion VARCHAR(50),
    CompProductVersion VARCHAR(50),
    CompModifiedDate VARCHAR(50),
    CompSize INT,
    PRIMARY KEY (UserID, MACId, CompName)
);

-- Adds the row, or updates the one with the same user id, MAC id and component name.
DROP PROCEDURE IF EXISTS stp_AddUpdateClientLoginAndComponentInfo;
CREATE PROCEDURE stp_AddUpdateClientLoginAndComponentInfo(pUserID VARCHAR(50), pGroupID VARCHAR(50),
    pComponentType VARCHAR(50), pMACId VARCHAR(50), pIPAddress VARCHAR(50), pLastLoginTime VARCHAR(50),
    pServerName VARCHAR(100), pCompName VARCHAR(200), pCompVersion VARCHAR(50), pCompProductVersion VARCHAR(50),
    pCompModifiedDate VARCHAR(50), pCompSize INT)
    REPLACE INTO ClientLoginAndComponentInfo VALUES (pUserID, pGroupID, pComponentType, pMACId, pIPAddress,
        pLastLoginTime, pServerName, pCompName, pCompVersion, pCompProductVersion, pCompModifiedDate, pCompSize);
