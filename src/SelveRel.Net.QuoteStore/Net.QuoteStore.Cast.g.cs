namespace SelveRel.Net.QuoteStore
{
    using SC = System.Collections;
    using CO = System.Collections.ObjectModel;
    using SG = System.Collections.Generic;

    using SelveRel.Net.Core;

    public class Is
    {
        
        public static bool LoginRequest(Message message)
        {
            return message.Info.Is(Info.LoginRequest);
        }

        public static bool LoginReport(Message message)
        {
            return message.Info.Is(Info.LoginReport);
        }

        public static bool LoginReject(Message message)
        {
            return message.Info.Is(Info.LoginReject);
        }

        public static bool Logout(Message message)
        {
            return message.Info.Is(Info.Logout);
        }

        public static bool Request(Message message)
        {
            return message.Info.Is(Info.Request);
        }

        public static bool Response(Message message)
        {
            return message.Info.Is(Info.Response);
        }

        public static bool SymbolListRequest(Request message)
        {
            return message.Info.Is(Info.SymbolListRequest);
        }

        public static bool SymbolListRequest(Message message)
        {
            return message.Info.Is(Info.SymbolListRequest);
        }

        public static bool SymbolListReport(Response message)
        {
            return message.Info.Is(Info.SymbolListReport);
        }

        public static bool SymbolListReport(Message message)
        {
            return message.Info.Is(Info.SymbolListReport);
        }

        public static bool PeriodicityListRequest(Request message)
        {
            return message.Info.Is(Info.PeriodicityListRequest);
        }

        public static bool PeriodicityListRequest(Message message)
        {
            return message.Info.Is(Info.PeriodicityListRequest);
        }

        public static bool PeriodicityListReport(Response message)
        {
            return message.Info.Is(Info.PeriodicityListReport);
        }

        public static bool PeriodicityListReport(Message message)
        {
            return message.Info.Is(Info.PeriodicityListReport);
        }

        public static bool BarListRequest(Request message)
        {
            return message.Info.Is(Info.BarListRequest);
        }

        public static bool BarListRequest(Message message)
        {
            return message.Info.Is(Info.BarListRequest);
        }

        public static bool BarListReport(Response message)
        {
            return message.Info.Is(Info.BarListReport);
        }

        public static bool BarListReport(Message message)
        {
            return message.Info.Is(Info.BarListReport);
        }

        public static bool TickListRequest(Request message)
        {
            return message.Info.Is(Info.TickListRequest);
        }

        public static bool TickListRequest(Message message)
        {
            return message.Info.Is(Info.TickListRequest);
        }

        public static bool TickListReport(Response message)
        {
            return message.Info.Is(Info.TickListReport);
        }

        public static bool TickListReport(Message message)
        {
            return message.Info.Is(Info.TickListReport);
        }

        public static bool DownloadRequest(Request message)
        {
            return message.Info.Is(Info.DownloadRequest);
        }

        public static bool DownloadRequest(Message message)
        {
            return message.Info.Is(Info.DownloadRequest);
        }

        public static bool BarDownloadRequest(DownloadRequest message)
        {
            return message.Info.Is(Info.BarDownloadRequest);
        }

        public static bool BarDownloadRequest(Request message)
        {
            return message.Info.Is(Info.BarDownloadRequest);
        }

        public static bool BarDownloadRequest(Message message)
        {
            return message.Info.Is(Info.BarDownloadRequest);
        }

        public static bool TickDownloadRequest(DownloadRequest message)
        {
            return message.Info.Is(Info.TickDownloadRequest);
        }

        public static bool TickDownloadRequest(Request message)
        {
            return message.Info.Is(Info.TickDownloadRequest);
        }

        public static bool TickDownloadRequest(Message message)
        {
            return message.Info.Is(Info.TickDownloadRequest);
        }

        public static bool DownloadBeginReport(Response message)
        {
            return message.Info.Is(Info.DownloadBeginReport);
        }

        public static bool DownloadBeginReport(Message message)
        {
            return message.Info.Is(Info.DownloadBeginReport);
        }

        public static bool DownloadDataReport(Response message)
        {
            return message.Info.Is(Info.DownloadDataReport);
        }

        public static bool DownloadDataReport(Message message)
        {
            return message.Info.Is(Info.DownloadDataReport);
        }

        public static bool DownloadEndReport(Response message)
        {
            return message.Info.Is(Info.DownloadEndReport);
        }

        public static bool DownloadEndReport(Message message)
        {
            return message.Info.Is(Info.DownloadEndReport);
        }

        public static bool DownloadCancelRequest(Request message)
        {
            return message.Info.Is(Info.DownloadCancelRequest);
        }

        public static bool DownloadCancelRequest(Message message)
        {
            return message.Info.Is(Info.DownloadCancelRequest);
        }

        public static bool DownloadCancelReport(Response message)
        {
            return message.Info.Is(Info.DownloadCancelReport);
        }

        public static bool DownloadCancelReport(Message message)
        {
            return message.Info.Is(Info.DownloadCancelReport);
        }

        public static bool Reject(Response message)
        {
            return message.Info.Is(Info.Reject);
        }

        public static bool Reject(Message message)
        {
            return message.Info.Is(Info.Reject);
        }

        public static bool Notification(Message message)
        {
            return message.Info.Is(Info.Notification);
        }

        public static bool HistoryInfoRequest(Request message)
        {
            return message.Info.Is(Info.HistoryInfoRequest);
        }

        public static bool HistoryInfoRequest(Message message)
        {
            return message.Info.Is(Info.HistoryInfoRequest);
        }

        public static bool HistoryInfoReport(Response message)
        {
            return message.Info.Is(Info.HistoryInfoReport);
        }

        public static bool HistoryInfoReport(Message message)
        {
            return message.Info.Is(Info.HistoryInfoReport);
        }

        public static bool VWAPTickListRequest(Request message)
        {
            return message.Info.Is(Info.VWAPTickListRequest);
        }

        public static bool VWAPTickListRequest(Message message)
        {
            return message.Info.Is(Info.VWAPTickListRequest);
        }

        public static bool VWAPHistoryInfoRequest(Request message)
        {
            return message.Info.Is(Info.VWAPHistoryInfoRequest);
        }

        public static bool VWAPHistoryInfoRequest(Message message)
        {
            return message.Info.Is(Info.VWAPHistoryInfoRequest);
        }

        public static bool VWAPTickDownloadRequest(DownloadRequest message)
        {
            return message.Info.Is(Info.VWAPTickDownloadRequest);
        }

        public static bool VWAPTickDownloadRequest(Request message)
        {
            return message.Info.Is(Info.VWAPTickDownloadRequest);
        }

        public static bool VWAPTickDownloadRequest(Message message)
        {
            return message.Info.Is(Info.VWAPTickDownloadRequest);
        }

        public static bool StockEventQHModifierListRequest(Request message)
        {
            return message.Info.Is(Info.StockEventQHModifierListRequest);
        }

        public static bool StockEventQHModifierListRequest(Message message)
        {
            return message.Info.Is(Info.StockEventQHModifierListRequest);
        }

        public static bool StockEventQHModifierListReport(Response message)
        {
            return message.Info.Is(Info.StockEventQHModifierListReport);
        }

        public static bool StockEventQHModifierListReport(Message message)
        {
            return message.Info.Is(Info.StockEventQHModifierListReport);
        }

        public static bool BarHistoryRequest(Request message)
        {
            return message.Info.Is(Info.BarHistoryRequest);
        }

        public static bool BarHistoryRequest(Message message)
        {
            return message.Info.Is(Info.BarHistoryRequest);
        }
    }

    public class Cast
    {
        
        public static Message Message(LoginRequest message)
        {
            return new Message(message.Info, message.Data);
        }

        public static LoginRequest LoginRequest(Message message)
        {
            return new LoginRequest(message.Info, message.Data);
        }

        public static Message Message(LoginReport message)
        {
            return new Message(message.Info, message.Data);
        }

        public static LoginReport LoginReport(Message message)
        {
            return new LoginReport(message.Info, message.Data);
        }

        public static Message Message(LoginReject message)
        {
            return new Message(message.Info, message.Data);
        }

        public static LoginReject LoginReject(Message message)
        {
            return new LoginReject(message.Info, message.Data);
        }

        public static Message Message(Logout message)
        {
            return new Message(message.Info, message.Data);
        }

        public static Logout Logout(Message message)
        {
            return new Logout(message.Info, message.Data);
        }

        public static Message Message(Request message)
        {
            return new Message(message.Info, message.Data);
        }

        public static Request Request(Message message)
        {
            return new Request(message.Info, message.Data);
        }

        public static Message Message(Response message)
        {
            return new Message(message.Info, message.Data);
        }

        public static Response Response(Message message)
        {
            return new Response(message.Info, message.Data);
        }

        public static Request Request(SymbolListRequest message)
        {
            return new Request(message.Info, message.Data);
        }

        public static SymbolListRequest SymbolListRequest(Request message)
        {
            return new SymbolListRequest(message.Info, message.Data);
        }

        public static Message Message(SymbolListRequest message)
        {
            return new Message(message.Info, message.Data);
        }

        public static SymbolListRequest SymbolListRequest(Message message)
        {
            return new SymbolListRequest(message.Info, message.Data);
        }

        public static Response Response(SymbolListReport message)
        {
            return new Response(message.Info, message.Data);
        }

        public static SymbolListReport SymbolListReport(Response message)
        {
            return new SymbolListReport(message.Info, message.Data);
        }

        public static Message Message(SymbolListReport message)
        {
            return new Message(message.Info, message.Data);
        }

        public static SymbolListReport SymbolListReport(Message message)
        {
            return new SymbolListReport(message.Info, message.Data);
        }

        public static Request Request(PeriodicityListRequest message)
        {
            return new Request(message.Info, message.Data);
        }

        public static PeriodicityListRequest PeriodicityListRequest(Request message)
        {
            return new PeriodicityListRequest(message.Info, message.Data);
        }

        public static Message Message(PeriodicityListRequest message)
        {
            return new Message(message.Info, message.Data);
        }

        public static PeriodicityListRequest PeriodicityListRequest(Message message)
        {
            return new PeriodicityListRequest(message.Info, message.Data);
        }

        public static Response Response(PeriodicityListReport message)
        {
            return new Response(message.Info, message.Data);
        }

        public static PeriodicityListReport PeriodicityListReport(Response message)
        {
            return new PeriodicityListReport(message.Info, message.Data);
        }

        public static Message Message(PeriodicityListReport message)
        {
            return new Message(message.Info, message.Data);
        }

        public static PeriodicityListReport PeriodicityListReport(Message message)
        {
            return new PeriodicityListReport(message.Info, message.Data);
        }

        public static Request Request(BarListRequest message)
        {
            return new Request(message.Info, message.Data);
        }

        public static BarListRequest BarListRequest(Request message)
        {
            return new BarListRequest(message.Info, message.Data);
        }

        public static Message Message(BarListRequest message)
        {
            return new Message(message.Info, message.Data);
        }

        public static BarListRequest BarListRequest(Message message)
        {
            return new BarListRequest(message.Info, message.Data);
        }

        public static Response Response(BarListReport message)
        {
            return new Response(message.Info, message.Data);
        }

        public static BarListReport BarListReport(Response message)
        {
            return new BarListReport(message.Info, message.Data);
        }

        public static Message Message(BarListReport message)
        {
            return new Message(message.Info, message.Data);
        }

        public static BarListReport BarListReport(Message message)
        {
            return new BarListReport(message.Info, message.Data);
        }

        public static Request Request(TickListRequest message)
        {
            return new Request(message.Info, message.Data);
        }

        public static TickListRequest TickListRequest(Request message)
        {
            return new TickListRequest(message.Info, message.Data);
        }

        public static Message Message(TickListRequest message)
        {
            return new Message(message.Info, message.Data);
        }

        public static TickListRequest TickListRequest(Message message)
        {
            return new TickListRequest(message.Info, message.Data);
        }

        public static Response Response(TickListReport message)
        {
            return new Response(message.Info, message.Data);
        }

        public static TickListReport TickListReport(Response message)
        {
            return new TickListReport(message.Info, message.Data);
        }

        public static Message Message(TickListReport message)
        {
            return new Message(message.Info, message.Data);
        }

        public static TickListReport TickListReport(Message message)
        {
            return new TickListReport(message.Info, message.Data);
        }

        public static Request Request(DownloadRequest message)
        {
            return new Request(message.Info, message.Data);
        }

        public static DownloadRequest DownloadRequest(Request message)
        {
            return new DownloadRequest(message.Info, message.Data);
        }

        public static Message Message(DownloadRequest message)
        {
            return new Message(message.Info, message.Data);
        }

        public static DownloadRequest DownloadRequest(Message message)
        {
            return new DownloadRequest(message.Info, message.Data);
        }

        public static DownloadRequest DownloadRequest(BarDownloadRequest message)
        {
            return new DownloadRequest(message.Info, message.Data);
        }

        public static BarDownloadRequest BarDownloadRequest(DownloadRequest message)
        {
            return new BarDownloadRequest(message.Info, message.Data);
        }

        public static Request Request(BarDownloadRequest message)
        {
            return new Request(message.Info, message.Data);
        }

        public static BarDownloadRequest BarDownloadRequest(Request message)
        {
            return new BarDownloadRequest(message.Info, message.Data);
        }

        public static Message Message(BarDownloadRequest message)
        {
            return new Message(message.Info, message.Data);
        }

        public static BarDownloadRequest BarDownloadRequest(Message message)
        {
            return new BarDownloadRequest(message.Info, message.Data);
        }

        public static DownloadRequest DownloadRequest(TickDownloadRequest message)
        {
            return new DownloadRequest(message.Info, message.Data);
        }

        public static TickDownloadRequest TickDownloadRequest(DownloadRequest message)
        {
            return new TickDownloadRequest(message.Info, message.Data);
        }

        public static Request Request(TickDownloadRequest message)
        {
            return new Request(message.Info, message.Data);
        }

        public static TickDownloadRequest TickDownloadRequest(Request message)
        {
            return new TickDownloadRequest(message.Info, message.Data);
        }

        public static Message Message(TickDownloadRequest message)
        {
            return new Message(message.Info, message.Data);
        }

        public static TickDownloadRequest TickDownloadRequest(Message message)
        {
            return new TickDownloadRequest(message.Info, message.Data);
        }

        public static Response Response(DownloadBeginReport message)
        {
            return new Response(message.Info, message.Data);
        }

        public static DownloadBeginReport DownloadBeginReport(Response message)
        {
            return new DownloadBeginReport(message.Info, message.Data);
        }

        public static Message Message(DownloadBeginReport message)
        {
            return new Message(message.Info, message.Data);
        }

        public static DownloadBeginReport DownloadBeginReport(Message message)
        {
            return new DownloadBeginReport(message.Info, message.Data);
        }

        public static Response Response(DownloadDataReport message)
        {
            return new Response(message.Info, message.Data);
        }

        public static DownloadDataReport DownloadDataReport(Response message)
        {
            return new DownloadDataReport(message.Info, message.Data);
        }

        public static Message Message(DownloadDataReport message)
        {
            return new Message(message.Info, message.Data);
        }

        public static DownloadDataReport DownloadDataReport(Message message)
        {
            return new DownloadDataReport(message.Info, message.Data);
        }

        public static Response Response(DownloadEndReport message)
        {
            return new Response(message.Info, message.Data);
        }

        public static DownloadEndReport DownloadEndReport(Response message)
        {
            return new DownloadEndReport(message.Info, message.Data);
        }

        public static Message Message(DownloadEndReport message)
        {
            return new Message(message.Info, message.Data);
        }

        public static DownloadEndReport DownloadEndReport(Message message)
        {
            return new DownloadEndReport(message.Info, message.Data);
        }

        public static Request Request(DownloadCancelRequest message)
        {
            return new Request(message.Info, message.Data);
        }

        public static DownloadCancelRequest DownloadCancelRequest(Request message)
        {
            return new DownloadCancelRequest(message.Info, message.Data);
        }

        public static Message Message(DownloadCancelRequest message)
        {
            return new Message(message.Info, message.Data);
        }

        public static DownloadCancelRequest DownloadCancelRequest(Message message)
        {
            return new DownloadCancelRequest(message.Info, message.Data);
        }

        public static Response Response(DownloadCancelReport message)
        {
            return new Response(message.Info, message.Data);
        }

        public static DownloadCancelReport DownloadCancelReport(Response message)
        {
            return new DownloadCancelReport(message.Info, message.Data);
        }

        public static Message Message(DownloadCancelReport message)
        {
            return new Message(message.Info, message.Data);
        }

        public static DownloadCancelReport DownloadCancelReport(Message message)
        {
            return new DownloadCancelReport(message.Info, message.Data);
        }

        public static Response Response(Reject message)
        {
            return new Response(message.Info, message.Data);
        }

        public static Reject Reject(Response message)
        {
            return new Reject(message.Info, message.Data);
        }

        public static Message Message(Reject message)
        {
            return new Message(message.Info, message.Data);
        }

        public static Reject Reject(Message message)
        {
            return new Reject(message.Info, message.Data);
        }

        public static Message Message(Notification message)
        {
            return new Message(message.Info, message.Data);
        }

        public static Notification Notification(Message message)
        {
            return new Notification(message.Info, message.Data);
        }

        public static Request Request(HistoryInfoRequest message)
        {
            return new Request(message.Info, message.Data);
        }

        public static HistoryInfoRequest HistoryInfoRequest(Request message)
        {
            return new HistoryInfoRequest(message.Info, message.Data);
        }

        public static Message Message(HistoryInfoRequest message)
        {
            return new Message(message.Info, message.Data);
        }

        public static HistoryInfoRequest HistoryInfoRequest(Message message)
        {
            return new HistoryInfoRequest(message.Info, message.Data);
        }

        public static Response Response(HistoryInfoReport message)
        {
            return new Response(message.Info, message.Data);
        }

        public static HistoryInfoReport HistoryInfoReport(Response message)
        {
            return new HistoryInfoReport(message.Info, message.Data);
        }

        public static Message Message(HistoryInfoReport message)
        {
            return new Message(message.Info, message.Data);
        }

        public static HistoryInfoReport HistoryInfoReport(Message message)
        {
            return new HistoryInfoReport(message.Info, message.Data);
        }

        public static Request Request(VWAPTickListRequest message)
        {
            return new Request(message.Info, message.Data);
        }

        public static VWAPTickListRequest VWAPTickListRequest(Request message)
        {
            return new VWAPTickListRequest(message.Info, message.Data);
        }

        public static Message Message(VWAPTickListRequest message)
        {
            return new Message(message.Info, message.Data);
        }

        public static VWAPTickListRequest VWAPTickListRequest(Message message)
        {
            return new VWAPTickListRequest(message.Info, message.Data);
        }

        public static Request Request(VWAPHistoryInfoRequest message)
        {
            return new Request(message.Info, message.Data);
        }

        public static VWAPHistoryInfoRequest VWAPHistoryInfoRequest(Request message)
        {
            return new VWAPHistoryInfoRequest(message.Info, message.Data);
        }

        public static Message Message(VWAPHistoryInfoRequest message)
        {
            return new Message(message.Info, message.Data);
        }

        public static VWAPHistoryInfoRequest VWAPHistoryInfoRequest(Message message)
        {
            return new VWAPHistoryInfoRequest(message.Info, message.Data);
        }

        public static DownloadRequest DownloadRequest(VWAPTickDownloadRequest message)
        {
            return new DownloadRequest(message.Info, message.Data);
        }

        public static VWAPTickDownloadRequest VWAPTickDownloadRequest(DownloadRequest message)
        {
            return new VWAPTickDownloadRequest(message.Info, message.Data);
        }

        public static Request Request(VWAPTickDownloadRequest message)
        {
            return new Request(message.Info, message.Data);
        }

        public static VWAPTickDownloadRequest VWAPTickDownloadRequest(Request message)
        {
            return new VWAPTickDownloadRequest(message.Info, message.Data);
        }

        public static Message Message(VWAPTickDownloadRequest message)
        {
            return new Message(message.Info, message.Data);
        }

        public static VWAPTickDownloadRequest VWAPTickDownloadRequest(Message message)
        {
            return new VWAPTickDownloadRequest(message.Info, message.Data);
        }

        public static Request Request(StockEventQHModifierListRequest message)
        {
            return new Request(message.Info, message.Data);
        }

        public static StockEventQHModifierListRequest StockEventQHModifierListRequest(Request message)
        {
            return new StockEventQHModifierListRequest(message.Info, message.Data);
        }

        public static Message Message(StockEventQHModifierListRequest message)
        {
            return new Message(message.Info, message.Data);
        }

        public static StockEventQHModifierListRequest StockEventQHModifierListRequest(Message message)
        {
            return new StockEventQHModifierListRequest(message.Info, message.Data);
        }

        public static Response Response(StockEventQHModifierListReport message)
        {
            return new Response(message.Info, message.Data);
        }

        public static StockEventQHModifierListReport StockEventQHModifierListReport(Response message)
        {
            return new StockEventQHModifierListReport(message.Info, message.Data);
        }

        public static Message Message(StockEventQHModifierListReport message)
        {
            return new Message(message.Info, message.Data);
        }

        public static StockEventQHModifierListReport StockEventQHModifierListReport(Message message)
        {
            return new StockEventQHModifierListReport(message.Info, message.Data);
        }

        public static Request Request(BarHistoryRequest message)
        {
            return new Request(message.Info, message.Data);
        }

        public static BarHistoryRequest BarHistoryRequest(Request message)
        {
            return new BarHistoryRequest(message.Info, message.Data);
        }

        public static Message Message(BarHistoryRequest message)
        {
            return new Message(message.Info, message.Data);
        }

        public static BarHistoryRequest BarHistoryRequest(Message message)
        {
            return new BarHistoryRequest(message.Info, message.Data);
        }
    }
}
