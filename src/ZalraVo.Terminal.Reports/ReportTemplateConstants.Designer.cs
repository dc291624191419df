namespace ZalraVo.Terminal.Reports {
    public static class ReportTemplateConstants {
        
        public const string DOCUMENT_HEADER_STYLE = "DOCUMENT_HEADER_STYLE";
        
        public const string TABLE_HEADER_STYLE = "TABLE_HEADER_STYLE";
        
        public const string TABLE_COLUMN_HEADER_STYLE = "TABLE_COLUMN_HEADER_STYLE";
        
        public const string REPORT_HEADER_LABEL_STYLE = "REPORT_HEADER_LABEL_STYLE";
        
        public const string REPORT_HEADER_VALUE_STYLE = "REPORT_HEADER_VALUE_STYLE";
        
        public const string REPORT_LABEL_STYLE = "REPORT_LABEL_STYLE";
        
        public const string REPORT_VALUE_STYLE = "REPORT_VALUE_STYLE";
        
        public const string TABLE_CELL_STYLE = "TABLE_CELL_STYLE";
        
        public const string TRADE_ORDERS_HST_HEADER = "TRADE_ORDERS_HST_HEADER";
        
        public const string TRADE_ORDERS_HST = "TRADE_ORDERS_HST";
        
        public const string SUMMARY_TRANSACTIONS_HST = "SUMMARY_TRANSACTION_HST";
        
        public const string CLOSE_PRICE_STR = "CLOSE_PRICE_STR";
        
        public const string LEAVES_VOLUME_STR = "LEAVES_VOLUME_STR";
        
        public const string ACTION_ID_STR = "ACTION_ID_STR";
        
        public const string LAST_VOLUME_STR = "LAST_VOLUME_STR";
        
        public const string HISTORY_REPORT_TITLE_STR = "HISTORY_REPORT_TITLE_STR";
        
        public const string ASSETS_HISTORY_REPORT_TITLE_STR = "ASSETS_HISTORY_REPORT_TITLE_STR";
        
        public const string POSITION_ORDER = "POSITION_ORDER";
        
        public const string COMMISSION_STR = "COMMISSION_STR";
        
        public const string POSITION_COMMISSION = "POSITION_COMMISSION";
        
        public const string ACCOUNT = "ACCOUNT";
        
        public const string NAME = "NAME";
        
        public const string CONTENT_GENERATOR = "CONTENT_GENERATOR";
        
        public const string EXPOSURE_REPORT_TITLE_STR = "EXPOSURE_REPORT_TITLE_STR";
        
        public const string TRADE_REPORT_TITLE_STR = "TRADE_REPORT_TITLE_STR";
        
        public const string CLOSE_TIME_STR = "CLOSE_TIME_STR";
        
        public const string NAME_STR = "NAME_STR";
        
        public const string ACCOUNT_STR = "ACCOUNT_STR";
        
        public const string SERVER_STR = "SERVER_STR";
        
        public const string SERVER = "SERVER";
        
        public const string LEVERAGE = "LEVERAGE";
        
        public const string ACCOUNT_TYPE = "ACCOUNT_TYPE";
        
        public const string BROKER_STR = "BROKER_STR";
        
        public const string COMPANY = "COMPANY";
        
        public const string DATE_STR = "DATE_STR";
        
        public const string DATE = "DATE";
        
        public const string TRADE_POSITIONS_HEADER = "TRADE_POSITIONS_HEADER";
        
        public const string REPORT_TRADE_STR = "REPORT_TRADE_STR";
        
        public const string TIME_STR = "TIME_STR";
        
        public const string SWAP_STR = "SWAP_STR";
        
        public const string NET_PL_STR = "NET_PL_STR";
        
        public const string GROSS_PL_STR = "GROSS_PL_STR";
        
        public const string EXPIRATION_STR = "EXPIRATION_STR";
        
        public const string TRADE_POSITIONS = "TRADE_POSITIONS";
        
        public const string POSITION_SYMBOL = "POSITION_SYMBOL";
        
        public const string POSITION_TIME = "POSITION_TIME";
        
        public const string POSITION_TYPE = "POSITION_TYPE";
        
        public const string POSITION_VOLUME = "POSITION_VOLUME";
        
        public const string POSITION_MAXVISIBLEVOLUME = "POSITION_MAXVISIBLEVOLUME";
        
        public const string POSITION_PRICE = "POSITION_PRICE";
        
        public const string POSITION_SL = "POSITION_SL";
        
        public const string POSITION_TP = "POSITION_TP";
        
        public const string POSITION_PRICE_CURRENT = "POSITION_PRICE_CURRENT";
        
        public const string POSITION_SWAP = "POSITION_SWAP";
        
        public const string POSITION_PROFIT = "POSITION_PROFIT";
        
        public const string POSITION_NETPL = "POSITION_NETPL";
        
        public const string POSITION_COMMENT = "POSITION_COMMENT";
        
        public const string COMMISSION_TOTAL = "COMMISSION_TOTAL";
        
        public const string SWAP_TOTAL = "SWAP_TOTAL";
        
        public const string PROFIT_TOTAL = "PROFIT_TOTAL";
        
        public const string NETPL_TOTAL = "NETPL_TOTAL";
        
        public const string TRADE_ORDERS_HEADER = "TRADE_ORDERS_HEADER";
        
        public const string REPORT_ORDERS_STR = "REPORT_ORDERS_STR";
        
        public const string MAXVISIBLEVOLUME_STR = "MAXVISIBLEVOLUME_STR";
        
        public const string SYMBOL_STR = "SYMBOL_STR";
        
        public const string ORDER_STR = "ORDER_STR";
        
        public const string OPEN_TIME_STR = "OPEN_TIME_STR";
        
        public const string TYPE_STR = "TYPE_STR";
        
        public const string TRXTYPE_STR = "TRXTYPE_STR";
        
        public const string REQUESTED_VOLUME_STR = "REQUESTED_VOLUME_STR";
        
        public const string REQUESTED_PRICE_STR = "REQUESTED_PRICE_STR";
        
        public const string VOLUME_STR = "VOLUME_STR";
        
        public const string VOLUME_X_VISIBLE_STR = "VOLUME_X_VISIBLE_STR";
        
        public const string VOLUME_Y_STR = "VOLUME_Y_STR";
        
        public const string RATE_XY_STR = "RATE_XY_STR";
        
        public const string LOCKED_VOLUME_STR = "LOCKED_VOLUME_STR";
        
        public const string PRICE_STR = "PRICE_STR";
        
        public const string LIMIT_PRICE_STR = "LIMIT_PRICE_STR";
        
        public const string SL_STR = "SL_STR";
        
        public const string TP_STR = "TP_STR";
        
        public const string MARKET_PRICE_STR = "MARKET_PRICE_STR";
        
        public const string STATE_STR = "STATE_STR";
        
        public const string POS_REMAINING_SIDE_STR = "POS_REMAINING_SIDE_STR";
        
        public const string POSITION_VOLUME_STR = "POSITION_VOLUME_STR";
        
        public const string POSITION_PRICE_STR = "POSITION_PRICE_STR";
        
        public const string COMMENT_STR = "COMMENT_STR";
        
        public const string TRADE_ORDERS = "TRADE_ORDERS";
        
        public const string ORDER_SYMBOL = "ORDER_SYMBOL";
        
        public const string ORDER_ORDER = "ORDER_ORDER";
        
        public const string ORDER_OPEN_TIME = "ORDER_OPEN_TIME";
        
        public const string ORDER_CLOSE_TIME = "ORDER_CLOSE_TIME";
        
        public const string ORDER_TYPE = "ORDER_TYPE";
        
        public const string ORDER_TRXTYPE = "ORDER_TRXTYPE";
        
        public const string ORDER_REQUESTED_VOLUME = "ORDER_REQUESTED_VOLUME";
        
        public const string ORDER_REQUESTED_PRICE = "ORDER_REQUESTED_PRICE";
        
        public const string ORDER_VOLUME = "ORDER_VOLUME";
        
        public const string ORDER_MAXVISIBLEVOLUME = "ORDER_MAXVISIBLEVOLUME";
        
        public const string ORDER_VOLUME_Y = "ORDER_VOLUME_Y";
        
        public const string ORDER_LOCKED_VOLUME = "ORDER_LOCKED_VOLUME";
        
        public const string ORDER_LAST_VOLUME = "ORDER_LAST_VOLUME";
        
        public const string ORDER_PRICE = "ORDER_PRICE";
        
        public const string ORDER_LIMIT_PRICE = "ORDER_LIMIT_PRICE";
        
        public const string ORDER_CLOSE_PRICE = "ORDER_CLOSE_PRICE";
        
        public const string ORDER_SL = "ORDER_SL";
        
        public const string ORDER_TP = "ORDER_TP";
        
        public const string ORDER_LEAVES_VOLUME = "ORDER_LEAVES_VOLUME";
        
        public const string ORDER_ACTION_ID = "ORDER_ACTION_ID";
        
        public const string ORDER_PRICE_CURRENT = "ORDER_PRICE_CURRENT";
        
        public const string ORDER_COMMISSION = "ORDER_COMMISSION";
        
        public const string ORDER_ASSET1 = "ORDER_ASSET1";
        
        public const string ORDER_ASSET2 = "ORDER_ASSET2";
        
        public const string ORDER_SWAP = "ORDER_SWAP";
        
        public const string ORDER_PROFIT = "ORDER_PROFIT";
        
        public const string ORDER_POS_REMAINING_SIDE = "ORDER_POS_REMAINING_SIDE";
        
        public const string ORDER_POSITION_VOLUME = "ORDER_POSITION_VOLUME";
        
        public const string ORDER_POSITION_PRICE = "ORDER_POSITION_PRICE";
        
        public const string ORDER_COMMENT = "ORDER_COMMENT";
        
        public const string ORDER_EXPIRATION = "ORDER_EXPIRATION";
        
        public const string BALANCE_STR = "BALANCE_STR";
        
        public const string BALANCE = "BALANCE";
        
        public const string FREE_MARGIN_STR = "FREE_MARGIN_STR";
        
        public const string FREE_MARGIN = "FREE_MARGIN";
        
        public const string CREDIT_FACILITY_STR = "CREDIT_FACILITY_STR";
        
        public const string CREDIT_FACILITY = "CREDIT_FACILITY";
        
        public const string MARGIN_STR = "MARGIN_STR";
        
        public const string MARGIN = "MARGIN";
        
        public const string FLOATING_PL_STR = "FLOATING_PL_STR";
        
        public const string FLOATING_PL = "FLOATING_PL";
        
        public const string EXPOSURE_ASSET_SUM_IN_CURRENCY = "EXPOSURE_ASSET_SUM_IN_CURRENCY";
        
        public const string MARGIN_LEVEL_STR = "MARGIN_LEVEL_STR";
        
        public const string MARGIN_LEVEL = "MARGIN_LEVEL";
        
        public const string EQUITY_STR = "EQUITY_STR";
        
        public const string EQUITY = "EQUITY";
        
        public const string TRADE_EXPOSURE_HEADER = "TRADE_EXPOSURE_HEADER";
        
        public const string REPORT_EXPOSURE_STR = "REPORT_EXPOSURE_STR";
        
        public const string EXPOSURE_SYMBOL_STR = "EXPOSURE_SYMBOL_STR";
        
        public const string EXPOSURE_VOLUME_STR = "EXPOSURE_VOLUME_STR";
        
        public const string EXPOSURE_RATELAST_STR = "EXPOSURE_RATELAST_STR";
        
        public const string EXPOSURE_VOLUME_CURRENCY_STR = "EXPOSURE_VOLUME_CURRENCY_STR";
        
        public const string CURRENCY = "CURRENCY";
        
        public const string EXPOSURE_GRAPH_STR = "EXPOSURE_GRAPH_STR";
        
        public const string TRADE_EXPOSURE = "TRADE_EXPOSURE";
        
        public const string BGCOLOR = "BGCOLOR";
        
        public const string EXPOSURE_LEGEND_COLOR = "EXPOSURE_LEGEND_COLOR";
        
        public const string EXPOSURE_SYMBOL = "EXPOSURE_SYMBOL";
        
        public const string EXPOSURE_VOLUME = "EXPOSURE_VOLUME";
        
        public const string EXPOSURE_RATELAST = "EXPOSURE_RATELAST";
        
        public const string EXPOSURE_VOLUME_CURRENCY = "EXPOSURE_VOLUME_CURRENCY";
        
        public const string EXPOSURE_PERCENT_SHORT = "EXPOSURE_PERCENT_SHORT";
        
        public const string EXPOSURE_PERCENT_LONG = "EXPOSURE_PERCENT_LONG";
        
        public const string EXPOSURE_CURRENCY_TOTAL = "EXPOSURE_CURRENCY_TOTAL";
        
        public const string EXPOSURE_LONG_POSITIONS_STR = "EXPOSURE_LONG_POSITIONS_STR";
        
        public const string EXPOSURE_DIAGRAM_LONG = "EXPOSURE_DIAGRAM_LONG";
        
        public const string EXPOSURE_SHORT_POSITIONS_STR = "EXPOSURE_SHORT_POSITIONS_STR";
        
        public const string EXPOSURE_DIAGRAM_SHORT = "EXPOSURE_DIAGRAM_SHORT";
        
        public const string COPYRIGHT_STR = "COPYRIGHT_STR";
        
        public const string COPYRIGHT = "COPYRIGHT";
        
        public const string REPORT_PERIOD_STR = "REPORT_PERIOD_STR";
        
        public const string REPORT_PERIOD = "REPORT_PERIOD";
        
        public const string EXPOSURE_ASSET_RATE_TO_CURRENCY_STR = "EXPOSURE_ASSET_RATE_TO_CURRENCY_STR";
        
        public const string EXPOSURE_ASSET_IN_CURRENCY_STR = "EXPOSURE_ASSET_IN_CURRENCY_STR";
        
        public const string EXPOSURE_ASSET_RATE_TO_CURRENCY = "EXPOSURE_ASSET_RATE_TO_CURRENCY";
        
        public const string EXPOSURE_ASSET_IN_CURRENCY = "EXPOSURE_ASSET_IN_CURRENCY";
        
        public const string HISTORY_ASSET_STR = "HISTORY_ASSET_STR";
        
        public const string HISTORY_BALANCE_STR = "HISTORY_BALANCE_STR";
        
        public const string HISTORY_CREDIT_STR = "HISTORY_CREDIT_STR";
        
        public const string HISTORY_DEPOSIT_STR = "HISTORY_DEPOSIT_STR";
        
        public const string HISTORY_PROFITLOSS_STR = "HISTORY_PROFITLOSS_STR";
        
        public const string HISTORY_WITHDRAWAL_STR = "HISTORY_WITHDRAWAL_STR";
        
        public const string HISTORY_BOUGHT_STR = "HISTORY_BOUGHT_STR";
        
        public const string HISTORY_SOLD_STR = "HISTORY_SOLD_STR";
        
        public const string HISTORY_COMMISSION_STR = "HISTORY_COMMISSION_STR";
        
        public const string HISTORY_DELTA_STR = "HISTORY_DELTA_STR";
        
        public const string HISTORY_GROSS_PL_STR = "HISTORY_GROSS_PL_STR";
        
        public const string HISTORY_SWAP_STR = "HISTORY_SWAP_STR";
        
        public const string HISTORY_NET_PL_STR = "HISTORY_NET_PL_STR";
        
        public const string HISTORY_TOTAL_BALANCE_STR = "HISTORY_TOTAL_BALANCE_STR";
        
        public const string HISTORY_BALANCE = "HISTORY_BALANCE";
        
        public const string HISTORY_CREDIT = "HISTORY_CREDIT";
        
        public const string HISTORY_DEPOSIT = "HISTORY_DEPOSIT";
        
        public const string HISTORY_PROFITLOSS = "HISTORY_PROFITLOSS";
        
        public const string HISTORY_WITHDRAWAL = "HISTORY_WITHDRAWAL";
        
        public const string HISTORY_BOUGHT = "HISTORY_BOUGHT";
        
        public const string HISTORY_SOLD = "HISTORY_SOLD";
        
        public const string HISTORY_COMMISSION = "HISTORY_COMMISSION";
        
        public const string HISTORY_DELTA = "HISTORY_DELTA";
        
        public const string HISTORY_ASSET = "HISTORY_ASSET";
        
        public const string HISTORY_GROSS_PL = "HISTORY_GROSS_PL";
        
        public const string HISTORY_SWAP = "HISTORY_SWAP";
        
        public const string HISTORY_NET_PL = "HISTORY_NET_PL";
        
        public const string HISTORY_TOTAL_BALANCE = "HISTORY_TOTAL_BALANCE";
        
        public const string HISTORY_TRADED_PROFITLOSS_STR = "HISTORY_TRADED_PROFITLOSS_STR";
        
        public const string HISTORY_TRADED_PROFITLOSS = "HISTORY_TRADED_PROFITLOSS";
        
        public const string ASSET1_STR = "ASSET1_STR";
        
        public const string ASSET2_STR = "ASSET2_STR";
    }
}
