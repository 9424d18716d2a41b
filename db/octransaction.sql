-- The transaction database: the orders of every user, each field kept as text as the order feed sends it
CREATE DATABASE IF NOT EXISTS octransaction;
USE octransaction;

-- Prices, trigger price and strike in paise (x10^7 for NSE CDS, x10^4 for MSE currency); OrderTime in seconds
-- since 1980-01-01; BuySell 1 or 2; MarketSegmentId and MappedSegmentId one bit of the segment
CREATE TABLE IF NOT EXISTS Orders
(
    UserCode VARCHAR(20) NOT NULL,
    MarketSegmentId VARCHAR(10) NOT NULL DEFAULT '1',
    Token VARCHAR(20) NOT NULL DEFAULT '0',
    Information VARCHAR(30) NOT NULL DEFAULT '',
    BuySell VARCHAR(1) NOT NULL DEFAULT '1',
    Quantity VARCHAR(20) NOT NULL DEFAULT '0',
    DisclosedQuantity VARCHAR(20) NOT NULL DEFAULT '0',
    Price VARCHAR(20) NOT NULL DEFAULT '0',
    TriggerPrice VARCHAR(20) NOT NULL DEFAULT '0',
    Validity VARCHAR(10) NOT NULL DEFAULT '0',
    TradedQuantity VARCHAR(20) NOT NULL DEFAULT '0',
    ExchangeOrderNo VARCHAR(30) NOT NULL DEFAULT '0',
    Status VARCHAR(5) NOT NULL DEFAULT '5',
    ProductType VARCHAR(10) NOT NULL DEFAULT '0',
    GatewayOrderNo VARCHAR(30) NOT NULL,
    SymbolName VARCHAR(30) NOT NULL DEFAULT '',
    Series VARCHAR(10) NOT NULL DEFAULT '',
    ExpiryDate VARCHAR(20) NOT NULL DEFAULT '',
    StrikePrice VARCHAR(20) NOT NULL DEFAULT '0',
    OptionType VARCHAR(5) NOT NULL DEFAULT '',
    InstrumentName VARCHAR(20) NOT NULL DEFAULT '',
    ParentClOrderId VARCHAR(30) NOT NULL DEFAULT '',
    OrderType VARCHAR(5) NOT NULL DEFAULT '1',
    PendingQuantity VARCHAR(20) NOT NULL DEFAULT '0',
    ProSal VARCHAR(5) NOT NULL DEFAULT 'D',
    Multiplier VARCHAR(10) NOT NULL DEFAULT '1',
    RmsStatus VARCHAR(10) NOT NULL DEFAULT '0',
    SpecialOrderType VARCHAR(5) NOT NULL DEFAULT '0',
    BOExists VARCHAR(5) NOT NULL DEFAULT '0',
    ScripDesc VARCHAR(100) NOT NULL DEFAULT '',
    PlacedBy VARCHAR(20) NOT NULL DEFAULT '',
    OrderTime VARCHAR(20) NOT NULL DEFAULT '0',
    MappedSegmentId VARCHAR(10) NOT NULL DEFAULT '1',
    OrderCategory VARCHAR(5) NOT NULL DEFAULT '0',
    FaceValue VARCHAR(20) NOT NULL DEFAULT '',
    NoOfCoupons VARCHAR(10) NOT NULL DEFAULT '',
    Period VARCHAR(10) NOT NULL DEFAULT '',
    Frequency VARCHAR(10) NOT NULL DEFAULT '',
    CouponRate VARCHAR(10) NOT NULL DEFAULT '',
    Redumption VARCHAR(20) NOT NULL DEFAULT '',
    AccuredDays VARCHAR(10) NOT NULL DEFAULT '',
    PRIMARY KEY (UserCode, GatewayOrderNo)
);
