-- The profile database: the order book's column template and each user's assigned columns
CREATE DATABASE IF NOT EXISTS ocprofile;
USE ocprofile;

CREATE TABLE IF NOT EXISTS OrderBookColumns
(
    FieldId INT NOT NULL PRIMARY KEY,
    ColumnName VARCHAR(50) NOT NULL
);

-- A user with no row of its own gets the DEFAULT rows; IsMobile picks the mobile assignment
CREATE TABLE IF NOT EXISTS UserColumns
(
    UserCode VARCHAR(20) NOT NULL,
    IsMobile TINYINT NOT NULL,
    AssignedCols VARCHAR(500) NOT NULL,
    PRIMARY KEY (UserCode, IsMobile)
);

INSERT IGNORE INTO OrderBookColumns (FieldId, ColumnName) VALUES
    (110012, 'CheckBox'), (900931, 'Modify'), (902, 'ScripDesc'), (11, 'BuyOrSell'), (250, 'Pending'),
    (14, 'Price'), (20, 'Status'), (18, 'ExchOrdNo'), (988, 'OrdTime');

INSERT IGNORE INTO UserColumns (UserCode, IsMobile, AssignedCols) VALUES
    ('DEFAULT', 0, '110012|900931|902|11|250|14|20|18|988'),
    ('DEFAULT', 1, '902|11|250|14|20|988');
