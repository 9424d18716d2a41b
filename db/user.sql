-- The site's database user: it reads the orders and the column settings
CREATE USER IF NOT EXISTS 'orderbook'@'localhost' IDENTIFIED BY 'orderbook';
GRANT SELECT ON ocprofile.* TO 'orderbook'@'localhost';
GRANT SELECT ON octransaction.* TO 'orderbook'@'localhost';
