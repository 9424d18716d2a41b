-- Stand-in for the order feed, which is not part of this code: a handful of orders for the sample user DEMO01,
-- loaded into octransaction by ./run start. Prices in paise (NSE CDS x10^7); times in seconds since 1980-01-01.
DELETE FROM Orders WHERE UserCode = 'DEMO01';
INSERT INTO Orders (UserCode, MarketSegmentId, MappedSegmentId, GatewayOrderNo, ExchangeOrderNo, SymbolName, Series, InstrumentName, ExpiryDate, StrikePrice, OptionType, BuySell, Quantity, PendingQuantity, Price, Validity, Status, ProSal, OrderType, PlacedBy, BOExists, OrderTime) VALUES
    ('DEMO01', '1', '1', '1001', '0', 'RELIANCE', 'EQ', '', '', '0', '', '1', '100', '100', '250050', '0', '5', 'M', '1', '', '0', '1481620500'),
    ('DEMO01', '2', '2', '1002', '0', 'NIFTY', '', 'OPTIDX', '26Dec2026', '2450000', 'CE', '2', '75', '75', '12000', '0', '18', 'D', '1', '', '0', '1481620560'),
    ('DEMO01', '2048', '2048', '1003', '2300000000103', 'USDINR', '', 'FUTCUR', '29Dec2026', '0', '', '1', '10', '4', '835000000', '0', '3', 'MF', '1', '', '0', '1481620620'),
    ('DEMO01', '16', '16', '1004', '4400000000104', 'GOLD', '', 'FUTCOM', '05Feb2027', '0', '', '2', '1', '0', 'MKT', '0', '7', 'PT', '2', '', '0', '1481620680'),
    ('DEMO01', '1', '1', '1005', '1100000000105', 'INFY', 'EQ', '', '', '0', '', '1', '20', '20', '150000', '0', '6', 'AM', '1', '', '0', '1481620740'),
    ('DEMO01', '8', '8', '1006', '0', 'TCS', 'A', '', '', '0', '', '2', '5', '5', '400000', '0', '9', 'AD', '1', '', '0', '1481620800'),
    ('DEMO01', '1', '1', '1007', '0', 'SBIN', 'EQ', '', '', '0', '', '2', '50', '50', '80000', '0', '5', 'M', '1', 'ADMIN', '0', '1481620860'),
    ('DEMO01', '1', '1', '1008', '0', 'ITC', 'EQ', '', '', '0', '', '1', '200', '200', '45000', '0', '5', 'MP', '1', '', '2', '1481620920');
