CREATE DATABASE IF NOT EXISTS xcube CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS 'cubson'@'127.0.0.1' IDENTIFIED BY 'cubson';
CREATE USER IF NOT EXISTS 'cubson'@'localhost' IDENTIFIED BY 'cubson';
GRANT ALL ON xcube.* TO 'cubson'@'127.0.0.1';
GRANT ALL ON xcube.* TO 'cubson'@'localhost';
USE xcube;
DROP TABLE IF EXISTS xoops_mymod_item, xoops_mymod_cat, xoops_mymod_state;
CREATE TABLE xoops_mymod_item (
  item_id int(8) unsigned NOT NULL AUTO_INCREMENT,
  title varchar(255) NOT NULL,
  body text,
  visible tinyint(1) NOT NULL DEFAULT 1,
  cat_id int(8) unsigned NOT NULL DEFAULT 0,
  PRIMARY KEY (item_id)
);
CREATE TABLE xoops_mymod_cat (
  cat_id int(8) unsigned NOT NULL AUTO_INCREMENT,
  cat_name varchar(64) NOT NULL,
  PRIMARY KEY (cat_id)
);
CREATE TABLE xoops_mymod_state (
  state_id int(8) unsigned NOT NULL AUTO_INCREMENT,
  state enum('open','closed') NOT NULL DEFAULT 'open',
  PRIMARY KEY (state_id)
);
