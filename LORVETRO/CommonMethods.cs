using System;
using LORVETRO.Constant;
using LORVETRO.GenericBL;

namespace LORVETRO.TradingBL
{
    /// <summary>
    /// Turns the codes and raw values of the order feed into display texts
    /// </summary>
    public static class CommonMethods
    {
        /// <summary>
        /// Market segment ids, one bit each; the unmapped id is the bit's position counted from 1
        /// </summary>
        private const int C_I_NSE_CASH = 1, C_I_NSE_DERIVATIVES = 2, C_I_BSE_DERIVATIVES = 4, C_I_BSE_CASH = 8, C_I_MCX_DERIVATIVES = 16,
            C_I_NCDEX_FUTURES = 64, C_I_NSEL_SPOT = 256, C_I_MSE_EQUITIES = 512, C_I_MSE_CURRENCY = 1024, C_I_NSE_CDS = 2048,
            C_I_MSE_DERIVATIVES = 4096, C_I_DSE_EQUITIES = 8192, C_I_BSE_COMMODITY = 16384, C_I_UCX = 32768, C_I_DGCX = 65536, C_I_BFX = 262144;

        /// <summary>
        /// Gets the text of an order status code
        /// </summary>
        /// <param name="strStatusCode">The status code</param>
        public static string GetOrderStatus(string strStatusCode)
        {
            switch (strStatusCode)
            {
                case "3": return "PART TRADED";
                case "5": return "PENDING";
                case "6": return "CANCELLED";
                case "7": return "TRADED";
                case "9": return "REJECTED";
                case "10": return "GATEWAY REJECTED";
                case "11": return "CANCEL REJECTED";
                case "15": return "EXCHANGE REJECTED";
                case "17": return "EXPIRED";
                case "18": return "AMO";
                case "19": return "PART CANCELLED";
                default: return strStatusCode;
            }
        }

        /// <summary>
        /// Gets the text of an order type code
        /// </summary>
        /// <param name="strOrderType">The order type code</param>
        /// <param name="intMarketSegmentId">The order's market segment</param>
        public static string GetOrderType(string strOrderType, int intMarketSegmentId)
        {
            switch (strOrderType)
            {
                case "1": return "LIMIT";
                case "2": return "MARKET";
                case "3": return "SL";
                case "4": return "SL-M";
                default: return strOrderType;
            }
        }

        /// <summary>
        /// Gets the text of a product code, combined ("MARGIN/INTRADAY") for the integrated manager versions
        /// </summary>
        /// <param name="strProductCode">The product code (M, D, MF, MP, PT, AM, AD)</param>
        /// <param name="intMarketSegmentId">The order's market segment</param>
        /// <param name="strManagerVersion">The user's manager version</param>
        public static string GetProductType(string strProductCode, int intMarketSegmentId, string strManagerVersion)
        {
            bool bIntegrated = strManagerVersion == "9.1.0.5+" || GenericConfigManager.MANAGER_VERSION_INTEGRATED_10X_LIST.ContainsKey(strManagerVersion);
            switch (strProductCode)
            {
                case "M": return bIntegrated ? Constants.C_S_PRODUCTTYPE_MARGIN_TEXT + "/" + Constants.C_S_PRODUCTTYPE_INTRADAY_TEXT : Constants.C_S_PRODUCTTYPE_MARGIN_TEXT;
                case "D": return bIntegrated ? Constants.C_S_PRODUCTTYPE_DELIVERY_TEXT + "/" + Constants.C_S_PRODUCTTYPE_CARRYFORWARD_TEXT : Constants.C_S_PRODUCTTYPE_DELIVERY_TEXT;
                case "MF": return Constants.C_S_PRODUCTTYPE_MTF_TEXT;
                case "MP": return Constants.C_S_PRODUCTTYPE_MP_TEXT;
                case "PT": return Constants.C_S_PRODUCTTYPE_PTST_TEXT;
                case "AM": return Constants.C_S_PRODUCTTYPE_AMO_MARGIN_TEXT;
                case "AD": return Constants.C_S_PRODUCTTYPE_AMO_DELIVERY_TEXT;
                default: return strProductCode;
            }
        }

        /// <summary>
        /// Gets the text of a validity code; the MCX auction instruments have none
        /// </summary>
        /// <param name="strExchange">The exchange's name</param>
        /// <param name="strValidity">The validity code</param>
        /// <param name="strInstrumentName">The instrument name</param>
        public static string GetValidityDesc(string strExchange, string strValidity, string strInstrumentName)
        {
            if (strExchange == "MCX" && (strInstrumentName == "AUCBI" || strInstrumentName == "AUCSO" || strInstrumentName == "AUCTBI" || strInstrumentName == "AUCTSO"))
            {
                return "";
            }
            switch (strValidity.Trim())
            {
                case "0": return "DAY";
                case "1": return "GTC";
                case "2": return "IOC";
                case "3": return "GTD";
                default: return strValidity.Trim();
            }
        }

        /// <summary>
        /// Formats a price kept in paise (x10^7 for NSE CDS, x10^4 for MSE currency), divided by the currency multiplier
        /// </summary>
        /// <param name="strPrice">The raw price</param>
        /// <param name="intMarketSegmentId">The order's market segment</param>
        /// <param name="strMultiplier">The currency multiplier; 0 or empty counts as 1</param>
        /// <param name="strFormat">The number format; empty for the segment's own</param>
        public static string GetFormattedPrice(string strPrice, int intMarketSegmentId, string strMultiplier, string strFormat)
        {
            double dblDivisor = 100;
            string strSegmentFormat = "0.00";
            double dblMultiplier;
            if (intMarketSegmentId == C_I_NSE_CDS)
            {
                dblDivisor = 10000000;
                strSegmentFormat = "0.0000";
            }
            else if (intMarketSegmentId == C_I_MSE_CURRENCY)
            {
                dblDivisor = 10000;
                strSegmentFormat = "0.0000";
            }
            if (double.TryParse(strMultiplier, out dblMultiplier) && dblMultiplier > 0)
            {
                dblDivisor *= dblMultiplier;
            }
            return (Convert.ToDouble(strPrice) / dblDivisor).ToString(strFormat != "" ? strFormat : strSegmentFormat);
        }

        /// <summary>
        /// Formats a number with group separators and the given decimals
        /// </summary>
        /// <param name="dblNumber">The number</param>
        /// <param name="intDecimals">The decimals to show</param>
        public static string FormatNumber(double dblNumber, int intDecimals)
        {
            return dblNumber.ToString("N" + intDecimals);
        }

        /// <summary>
        /// Formats a time kept in seconds since 1980-01-01 00:00:00
        /// </summary>
        /// <param name="dblSeconds">The seconds since 1980</param>
        /// <param name="strFormat">The date format</param>
        public static string FormatDate(double dblSeconds, string strFormat)
        {
            return new DateTime(1980, 1, 1).AddSeconds(dblSeconds).ToString(strFormat);
        }

        /// <summary>
        /// Gets the exchange's name of a market segment id
        /// </summary>
        /// <param name="intMappedSegmentId">The market segment id</param>
        public static string GetExchangeNameFromMappedSegmentId(int intMappedSegmentId)
        {
            switch (intMappedSegmentId)
            {
                case C_I_NSE_CASH: case C_I_NSE_DERIVATIVES: case C_I_NSE_CDS: return "NSE";
                case C_I_BSE_CASH: case C_I_BSE_DERIVATIVES: case C_I_BSE_COMMODITY: return "BSE";
                case C_I_MSE_EQUITIES: case C_I_MSE_CURRENCY: case C_I_MSE_DERIVATIVES: return "MSE";
                case C_I_MCX_DERIVATIVES: return "MCX";
                case C_I_NCDEX_FUTURES: return "NCDEX";
                case C_I_NSEL_SPOT: return "NSEL";
                case C_I_DSE_EQUITIES: return "DSE";
                case C_I_UCX: return "UCX";
                case C_I_DGCX: return "DGCX";
                case C_I_BFX: return "BFX";
                default: return "";
            }
        }

        /// <summary>
        /// Gets the unmapped id of a market segment id: the position of its bit, counted from 1
        /// </summary>
        /// <param name="strMappedSegmentId">The market segment id</param>
        public static string ConvertToUnMappedSegmentId(string strMappedSegmentId)
        {
            int intMappedSegmentId = Convert.ToInt32(strMappedSegmentId);
            int intUnMappedSegmentId = 0;
            while (intMappedSegmentId > 0)
            {
                intMappedSegmentId >>= 1;
                intUnMappedSegmentId++;
            }
            return intUnMappedSegmentId.ToString();
        }

        /// <summary>
        /// Gets the short segment label that ends a scrip description on a tablet
        /// </summary>
        /// <param name="strUnMappedSegmentId">The unmapped segment id</param>
        /// <param name="strInstrumentName">The instrument name</param>
        public static string ConvertToMappedSegmentTablet(string strUnMappedSegmentId, string strInstrumentName)
        {
            switch (strUnMappedSegmentId)
            {
                case "1": return "NSE";
                case "2": return "NFO";
                case "3": return "BFO";
                case "4": return "BSE";
                case "5": return "MCX";
                case "7": return "NCDEX";
                case "9": return "NSEL";
                case "10": return "MSE";
                case "11": return "MSECDS";
                case "12": return "CDS";
                case "13": return "MSEFO";
                case "14": return "DSE";
                case "15": return "BSECOM";
                case "16": return "UCX";
                case "17": return "DGCX";
                case "19": return "BFX";
                default: return "";
            }
        }
    }
}
