/*
 * Wraps a remote financial data REST service. The awaitable split and dividend methods return
 * lists directly, while the void Get* methods start a background task, fetch the data and raise a
 * matching event with the result. Every fetch goes through one of three helpers: each
 * URL-path-encodes a relative path, sends it against the HttpClient's BaseAddress and parses the
 * JSON body with UTC date handling. On any exception the helper logs it, records it on the passed
 * Request and falls back to an empty list or default. Event-based results are wrapped in
 * event-args objects and queued on a shared TaskSequencer, which raises the event; a client built
 * with an empty or unparsable address never sends a request and reports only empty results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Requests;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.FinancialDataService.BusinessObjects;

namespace ZalraVo.Terminal.FinancialDataService
{
    /// <summary>
    /// Each instance owns its own HttpClient and task sequencer; instances share only the static
    /// path strings and the serializer settings.
    /// </summary>
    public class FinancialDataServiceClient
    {
        public event EventHandler<FdsMergerAndAcquisitionsEventArgs> MergerAndAcquisitionEvent = (sender, args) => { }; // initiate with empty delegate to avoid checking for null before Invoke()
        public event EventHandler<FdsIposEventArgs> UpcomingIpoEvent = (sender, args) => { };
        /// <summary>
        /// UpcomingIpoEvent and RecentIpoEvent carry the same args type, so subscribers can tell
        /// upcoming from recent listings only by which event fired.
        /// </summary>
        public event EventHandler<FdsIposEventArgs> RecentIpoEvent = (sender, args) => { };
        public event EventHandler<FdsUpcomingEarningsEventArgs> UpcomingEarningEvent = (sender, args) => { };
        public event EventHandler<FdsEarningsEventArgs> RecentEarningEvent = (sender, args) => { };
        /// <summary>
        /// Shares its args type with UpcomingEarningEvent, but its FdsSymbols always holds exactly
        /// one entry: the symbol looked up by name, which may be null.
        /// </summary>
        public event EventHandler<FdsUpcomingEarningsEventArgs> UpcomingEarningBySymbolEvent = (sender, args) => { };
        public event EventHandler<FdsEarningsEventArgs> EarningBySymbolEvent = (sender, args) => { };
        public event EventHandler<FdsBalanceSheetsEventArgs> BalanceSheetBySymbolEvent = (sender, args) => { };
        public event EventHandler<FdsCashFlowsEventArgs> CashFlowBySymbolEvent = (sender, args) => { };
        public event EventHandler<FdsFundOwnershipsEventArgs> FundOwnershipBySymbolEvent = (sender, args) => { };
        public event EventHandler<FdsInsiderRostersEventArgs> InsiderRosterBySymbolEvent = (sender, args) => { };
        public event EventHandler<FdsInstitutionalOwnershipsEventArgs> InstitutionalOwnershipBySymbolEvent = (sender, args) => { };
        public event EventHandler<FdsInsiderTransactionsEventArgs> InsiderTransactionBySymbolEvent = (sender, args) => { };
        public event EventHandler<FdsInsiderSummariesEventArgs> InsiderSummaryBySymbolEvent = (sender, args) => { };
        public event EventHandler<FdsCompaniesEventArgs> SymbolIndustriesEvent = (sender, args) => { };
        /// <summary>
        /// One per instance, so each client keeps the BaseAddress it was constructed with.
        /// </summary>
        private readonly HttpClient HttpClient = new HttpClient(HttpClientExtensions.CreatePooledConnectionHandler());
        /// <summary>
        /// Makes Json.NET return parsed DateTime values with Kind Utc, converting values that carry
        /// an offset, so every result list holds UTC times.
        /// </summary>
        private static readonly JsonSerializerSettings DateTimeSerializerSettings = new() { DateTimeZoneHandling = DateTimeZoneHandling.Utc };
        private static string MergerAndAcquisitionsUrlPath = "/api/mergers-and-acquisitions";
        private static string UpcomingIposUrlPath = "/api/v2/upcoming-ipos";
        private static string RecentIposUrlPath = "/api/v2/ipos?PerPage=250";
        private static string UpcomingEarningsUrlPath = "/api/upcoming-earnings/search";
        private static string SymbolsUrlPath = "/api/symbols/search";
        /// <summary>
        /// Entries ending in '/' are prefixes that get a symbol name appended directly, e.g.
        /// SymbolUrlPath + "XYZ" gives /api/symbols/XYZ.
        /// </summary>
        private static string SymbolUrlPath = "/api/symbols/";
        private static string RecentEarningsUrlPath = "/api/earnings/search";
        private static string EarningsBySymbolUrlPath = "/api/earnings/";
        private static string FdsBalanceSheetsBySymbolUrlPath = "/api/balance-sheet/";
        private static string FdsCashFlowsBySymbolUrlPath = "/api/cash-flow/";
        private static string FdsFundOwnershipsBySymbolUrlPath = "/api/fund-ownership/";
        private static string FdsInsiderRostersBySymbolUrlPath = "/api/insider-roster/";
        private static string FdsInstitutionalOwnershipsBySymbolUrlPath = "/api/institutional-ownership/";
        private static string FdsInsiderTransactionsBySymbolUrlPath = "/api/insider-transactions/";
        private static string FdsInsiderSummariesBySymbolUrlPath = "/api/insider-summary/";
        private static string CompaniesUrlPath = "/api/companies/search";
        /// <summary>
        /// Content type for the POST bodies built in GetObjectsListByPostAsync; the body itself is
        /// sent as UTF-8.
        /// </summary>
        private static string PostMessageMediaType = "application/json";

        /// <summary>
        /// Every Dispatch* method queues its event invocation here rather than raising the event
        /// from the fetching task.
        /// </summary>
        private readonly TaskSequencer _taskSequencer = new();

        public FinancialDataServiceClient(string serviceAddress)
        {
            // With an empty address BaseAddress stays null, so all requests return empty results.
            if (string.IsNullOrEmpty(serviceAddress))
            {
                LoggerClass.Instance.Debug(LogSource.FinancialDataService, "Empty economic data service address");
                return;
            }

            // new Uri throws on a malformed or relative string; catching it keeps construction
            // from failing and leaves the client as inert as one built with an empty address.
            try
            {
                HttpClient.BaseAddress = new Uri(serviceAddress);
            }
            catch (Exception e)
            {
                // Reset explicitly, because the BaseAddress null check in the three fetch helpers
                // is the single switch that decides whether any request is sent.
                HttpClient.BaseAddress = null;
                LoggerClass.Instance.DebugFormat(LogSource.FinancialDataService,
                    "{0}: Exception occurred. Error: {1}", this, e.Message);
            }
        }

        // Get splits for specified symbol
        public async Task<List<FinancialDataServiceSplit>> GetSplitsAsync(string uniqueSymbolName)
        {
            // The empty-label Request only receives failure details from HandleExceptions and is
            // not returned, so a failed fetch and a symbol with no splits both reach the caller as
            // an empty list.
            var request = new Request(string.Empty);

            // The symbol is concatenated raw; UrlPathEncode later percent-encodes characters such
            // as spaces, but leaves a '/' in the name as an extra path segment.
            return await this.GetObjectsListByGetAsync<FinancialDataServiceSplit>("/api/splits/" + uniqueSymbolName, request);
        }

        // Get upcoming splits for specified symbol
        public async Task<List<FinancialDataServiceSplit>> GetUpcomingSplitsAsync(string uniqueSymbolName)
        {
            var request = new Request(string.Empty);

            // Same flow as GetSplitsAsync; only the path prefix differs, and the same empty-list
            // fallback applies.
            return await this.GetObjectsListByGetAsync<FinancialDataServiceSplit>("/api/upcoming-splits/" + uniqueSymbolName, request);
        }
        
        // Get dividends for specified symbol
        public async Task<List<FdsDividend>> GetDividendsAsync(string uniqueSymbolName)
        {
            var request = new Request(string.Empty);

            return await this.GetObjectsListByGetAsync<FdsDividend>("/api/dividends/" + uniqueSymbolName, request);
        }

        // Get upcoming dividends for specified symbol
        public async Task<List<FdsDividend>> GetUpcomingDividendsAsync(string uniqueSymbolName)
        {
            // As with the other awaitable methods, failure details stay inside this local Request
            // and never reach the caller.
            var request = new Request(string.Empty);
            
            return await this.GetObjectsListByGetAsync<FdsDividend>("/api/upcoming-dividends/" + uniqueSymbolName, request);
        }


        // Get calendar events
        public void GetMergerAndAcquisitions()
        {
            // Returns at once, and the discarded task is never awaited. StartNew with an async
            // lambda yields a Task<Task> whose outer task finishes at the first await. The list
            // reaches callers only through MergerAndAcquisitionEvent, so handlers must be attached
            // before the call.
            _ = Task.Factory.StartNew(async () =>
            {
                var request = new Request("FinancialDataService :: Request Merger and Acquisition List");
                var maItems =
                    await this.GetObjectsListByGetAsync<FdsMergerAndAcquisition>(MergerAndAcquisitionsUrlPath, request);
                // maItems is never null here, because the helper turns a failure or missing
                // address into an empty list; subscribers therefore get an event with an empty
                // list rather than no event.
                DispatchMergerAndAcquisitionUpdate(maItems);
            });
        }

        public void GetUpcomingIpos()
        {
            _ = Task.Factory.StartNew(async () =>
            {
                var request = new Request("FinancialDataService :: Request Upcoming IPOs List");
                var ipos =
                    await this.GetObjectsListByGetAsync<FdsIpoV2>(UpcomingIposUrlPath, request);
                // Raised even when the fetch failed, so an empty list can mean either no upcoming
                // IPOs or a failed request.
                DispatchUpcomingIpoUpdate(ipos);
            });
        }
        
        public void GetRecentIpos()
        {
            _ = Task.Factory.StartNew(async () =>
            {
                var request = new Request("FinancialDataService :: Request Recent IPOs List");
                var ipos =
                    await this.GetObjectsListByGetAsync<FdsIpoV2>(RecentIposUrlPath, request);
                DispatchRecentIpoUpdate(ipos);
            });
        }

        /// <summary>
        /// Two sequential POSTs: first the upcoming earnings for the given symbols, then a symbol
        /// search limited to the distinct symbols that actually appear in those earnings.
        /// </summary>
        public void GetUpcomingEarningsBySymbols(List<string> symbols)
        {
            _ = Task.Factory.StartNew(async () =>
            {
                var request = new Request("FinancialDataService :: Request Upcoming Earnings List");
                
                // The body built by RequestBySymbols is reused for the recent-earnings and company
                // searches as well, so all three POST endpoints receive the same request shape.
                var requestQuery = JsonConvert.SerializeObject(
                    FdsUpcomingEarningPostMessage.RequestBySymbols(symbols));

                var upcomingEarnings =
                    await GetObjectsListByPostAsync<FdsUpcomingEarning>(UpcomingEarningsUrlPath, request, requestQuery);
                List<FdsSymbol> fdsSymbols;

                // When no earnings come back, the symbol search is skipped and subscribers receive
                // two empty lists.
                if (upcomingEarnings.Count > 0)
                {
                    // Remove the repeating symbols from list
                    var hashSetSymbols = new HashSet<string>();
                    // Collects each distinct symbol once, e.g. earnings for ABC, ABC, XYZ give the
                    // set {ABC, XYZ}, so the symbol search names each symbol a single time.
                    foreach (var item in upcomingEarnings)
                    {
                        if (!hashSetSymbols.Contains(item.Symbol))
                        {
                            hashSetSymbols.Add(item.Symbol);
                        }
                    }

                    requestQuery =
                        JsonConvert.SerializeObject(FdsUpcomingEarningPostMessage.RequestBySymbols(hashSetSymbols.ToList()));
                    // A fresh Request keeps a failure in the symbol lookup separate from the
                    // earnings fetch recorded on the first one.
                    request = new Request("FinancialDataService :: Request Symbols List for Upcoming Earnings");
                    fdsSymbols = await GetObjectsListByPostAsync<FdsSymbol>(SymbolsUrlPath, request, requestQuery);
                }
                else
                {
                    fdsSymbols = new List<FdsSymbol>();
                }

                // If the symbol search fails, the earnings are still dispatched, paired with an
                // empty symbol list.
                DispatchUpcomingEarningsUpdate(upcomingEarnings, fdsSymbols);
            });
        }

        public void GetRecentEarningsBySymbols(List<string> symbols)
        {
            _ = Task.Factory.StartNew(async () =>
            {
                var request = new Request("FinancialDataService :: Request Recent Earnings List");
                var requestQuery = JsonConvert.SerializeObject(
                    FdsUpcomingEarningPostMessage.RequestBySymbols(symbols));

                var recentEarnings =
                    await GetObjectsListByPostAsync<FdsEarning>(RecentEarningsUrlPath, request, requestQuery);
                DispatchRecentEarningsUpdate(recentEarnings);
            });
        }

        /// <summary>
        /// Single-symbol variant that looks up the symbol with a GET on /api/symbols/{name} instead
        /// of the POST search, and raises UpcomingEarningBySymbolEvent instead of
        /// UpcomingEarningEvent.
        /// </summary>
        public void GetUpcomingEarningsBySymbol(string symbolName)
        {
            _ = Task.Factory.StartNew(async () =>
            {
                var request = new Request("FinancialDataService :: Request Upcoming Earnings By Symbol: " + symbolName);
                var requestQuery = JsonConvert.SerializeObject(
                    FdsUpcomingEarningPostMessage.RequestBySymbols(new List<string> { symbolName }));

                // Both requests share one Request object, so if both fail, the second failure's
                // message overwrites the first.
                var upcomingEarnings =
                    await GetObjectsListByPostAsync<FdsUpcomingEarning>(UpcomingEarningsUrlPath, request, requestQuery);
                // Runs after the earnings call rather than alongside it. GetObjectByGetAsync
                // returns default on failure or when there is no base address, so fdsSymbol may be
                // null and is then dispatched as a one-element list holding null.
                var fdsSymbol = await GetObjectByGetAsync<FdsSymbol>(SymbolUrlPath + symbolName, request);
                DispatchUpcomingEarningsBySymbolUpdate(upcomingEarnings, fdsSymbol);
            });
        }

        /// <summary>
        /// Uses a plain GET on /api/earnings/{symbol}, unlike GetRecentEarningsBySymbols, which
        /// POSTs a symbol list to the search endpoint.
        /// </summary>
        public void GetEarningsBySymbol(string symbolName)
        {
            _ = Task.Factory.StartNew(async () =>
            {
                var request = new Request("FinancialDataService :: Request Earnings By Symbol: " + symbolName);
                var earnings =
                    await GetObjectsListByGetAsync<FdsEarning>(EarningsBySymbolUrlPath + symbolName, request);
                DispatchEarningsBySymbolUpdate(earnings);
            });
        }

        /// <summary>
        /// This and the by-symbol methods after it follow one pattern: label a Request with the
        /// symbol, GET the prefix path plus the symbol, and dispatch the list, which is empty on
        /// failure.
        /// </summary>
        public void GetBalanceSheetsBySymbol(string symbolName)
        {
            _ = Task.Factory.StartNew(async () =>
            {
                var request = new Request("FinancialDataService :: Request Balance-Sheets By Symbol: " + symbolName);
                var balanceSheets =
                    await GetObjectsListByGetAsync<FdsBalanceSheet>(FdsBalanceSheetsBySymbolUrlPath + symbolName, request);
                DispatchBalanceSheetsBySymbolUpdate(balanceSheets);
            });
        }

        public void GetCashFlowsBySymbol(string symbolName)
        {
            _ = Task.Factory.StartNew(async () =>
            {
                var request = new Request("FinancialDataService :: Request Cash-Flows By Symbol: " + symbolName);
                var cashFlows =
                    await GetObjectsListByGetAsync<FdsCashFlow>(FdsCashFlowsBySymbolUrlPath + symbolName, request);
                DispatchCashFlowsBySymbolUpdate(cashFlows);
            });
        }

        public void GetFundOwnershipsBySymbol(string symbolName)
        {
            _ = Task.Factory.StartNew(async () =>
            {
                var request = new Request("FinancialDataService :: Request Fund-Ownerships By Symbol: " + symbolName);
                var fundOwnerships =
                    await GetObjectsListByGetAsync<FdsFundOwnership>(FdsFundOwnershipsBySymbolUrlPath + symbolName, request);
                DispatchFundOwnershipsBySymbolUpdate(fundOwnerships);
            });
        }

        public void GetInsiderRostersBySymbol(string symbolName)
        {
            _ = Task.Factory.StartNew(async () =>
            {
                var request = new Request("FinancialDataService :: Request Insider-Rosters By Symbol: " + symbolName);
                var insiderRosters =
                    await GetObjectsListByGetAsync<FdsInsiderRoster>(FdsInsiderRostersBySymbolUrlPath + symbolName, request);
                DispatchInsiderRostersBySymbolUpdate(insiderRosters);
            });
        }

        /// <summary>
        /// The path prefix and the args type differ per method, so adding a new by-symbol query
        /// needs a path constant, an event and a Dispatch method.
        /// </summary>
        public void GetInstitutionalOwnershipsBySymbol(string symbolName)
        {
            _ = Task.Factory.StartNew(async () =>
            {
                var request = new Request("FinancialDataService :: Request Institutional-Ownership By Symbol: " + symbolName);
                var institutionalOwnerships =
                    await GetObjectsListByGetAsync<FdsInstitutionalOwnership>(FdsInstitutionalOwnershipsBySymbolUrlPath + symbolName, request);
                DispatchInstitutionalOwnershipsBySymbolUpdate(institutionalOwnerships);
            });
        }
        
        public void GetInsiderTransactionsBySymbol(string symbolName)
        {
            _ = Task.Factory.StartNew(async () =>
            {
                var request = new Request("FinancialDataService :: Request Insider-Transactions By Symbol: " + symbolName);
                var insiderTransactions =
                    await GetObjectsListByGetAsync<FdsInsiderTransaction>(FdsInsiderTransactionsBySymbolUrlPath + symbolName, request);
                DispatchInsiderTransactionsBySymbolUpdate(insiderTransactions);
            });
        }
        
        public void GetInsiderSummariesBySymbol(string symbolName)
        {
            _ = Task.Factory.StartNew(async () =>
            {
                var request = new Request("FinancialDataService :: Request Insider-Summaries By Symbol: " + symbolName);
                var insiderSummaries =
                    await GetObjectsListByGetAsync<FdsInsiderSummary>(FdsInsiderSummariesBySymbolUrlPath + symbolName, request);
                DispatchInsiderSummariesBySymbolUpdate(insiderSummaries);
            });
        }
        
        /// <summary>
        /// The company search reuses the upcoming-earnings post-message builder, so its body has
        /// the same shape as the earnings searches; the results go to SymbolIndustriesEvent.
        /// </summary>
        public void GetSymbolIndustries(List<string> symbols)
        {
            _ = Task.Factory.StartNew(async () =>
            {
                var request = new Request("FinancialDataService :: Request Country and Industry by symbols");

                var requestQuery = JsonConvert.SerializeObject(
                    FdsUpcomingEarningPostMessage.RequestBySymbols(symbols));

                var companies =
                    await this.GetObjectsListByPostAsync<FdsCompany>(CompaniesUrlPath, request, requestQuery);
                DispatchSymbolIndustriesUpdate(companies);
            });
        }

        // Get object from FDS by GET request
        public async Task<T> GetObjectByGetAsync<T>(string url, Request request)
        {
            T obj = default;

            string urlPath = null;
            
            if (HttpClient.BaseAddress != null)
            {
                try
                {
                    // UrlPathEncode percent-encodes characters such as spaces in the path but
                    // leaves '/' untouched, so prefix and symbol stay separate segments.
                    urlPath = System.Web.HttpUtility.UrlPathEncode(url);
                    
                    // The status code is not inspected. An error response whose body parses as T
                    // is returned as data, and one that does not parse throws into the catch
                    // below.
                    using var response = await HttpClient.GetAsync(urlPath);
                    obj = JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync(), DateTimeSerializerSettings);
                }
                catch (Exception e)
                {
                    HandleExceptions(e, request);
                }
            }

            return obj;
        }
        
        // Get objects list from FDS by GET request
        public async Task<List<T>> GetObjectsListByGetAsync<T>(string url, Request request)
        {
            List<T> objectsList = null;

            string urlPath = null;
            
            if (HttpClient.BaseAddress != null)
            {
                try
                {
                    urlPath = System.Web.HttpUtility.UrlPathEncode(url);
                    
                    using var response = await HttpClient.GetAsync(urlPath);
                    // A body that is a JSON object instead of an array fails to parse as List<T>,
                    // throws, and is handled like a transport failure.
                    objectsList = JsonConvert.DeserializeObject<List<T>>(await response.Content.ReadAsStringAsync(), DateTimeSerializerSettings);
                }
                catch (Exception e)
                {
                    HandleExceptions(e, request);
                }
            }

            // A JSON null body, a failure and a missing base address all become an empty list, so
            // neither callers nor event subscribers ever see null from this helper.
            return objectsList ?? new List<T>();
        }
        
        // Get a list of objects from FDS by POST request
        private async Task<List<T>> GetObjectsListByPostAsync<T>(string url, Request request, string json)
        {
            List<T> objectsList = null;

            string urlPath = null;
            if (HttpClient.BaseAddress != null)
            {
                try
                {
                    urlPath = System.Web.HttpUtility.UrlPathEncode(url);
                    
                    // The body is sent as UTF-8 with the shared media type. The content and the
                    // response are both disposed once the response body has been read.
                    using (var requestContent = new StringContent(json, Encoding.UTF8, PostMessageMediaType))
                    {
                        using (var response = await HttpClient.PostAsync(urlPath, requestContent))
                        {
                            // Parses the response the same way as the GET list helper, including
                            // the UTC date handling, and is equally indifferent to the status
                            // code.
                            objectsList = JsonConvert.DeserializeObject<List<T>>(await response.Content.ReadAsStringAsync(), DateTimeSerializerSettings);
                        }
                    }
                }
                catch (Exception e)
                {
                    HandleExceptions(e, request);
                }
            }

            return objectsList ?? new List<T>();
        }

        // Dispatch update for Merger and Acquisition items
        private void DispatchMergerAndAcquisitionUpdate(List<FdsMergerAndAcquisition> maItems)
        {
            var fdsMergerAndAcquisitionsEventArgs = new FdsMergerAndAcquisitionsEventArgs()
            {
                FdsMergerAndAcquisitions = maItems
            };
            // The args travel as the sequencer's state object and are cast back with as; the same
            // instance is passed in, so the cast matches. The event field is read inside the
            // lambda, so handlers attached after enqueueing but before execution still receive
            // this update.
            _taskSequencer.Enqueue(obj => MergerAndAcquisitionEvent.Invoke(this,
                    obj as FdsMergerAndAcquisitionsEventArgs),
                fdsMergerAndAcquisitionsEventArgs);
        }

        // Dispatch update for Upcoming IPO items
        private void DispatchUpcomingIpoUpdate(List<FdsIpoV2> ipos)
        {
            var upcomingIpoEventArgs = new FdsIposEventArgs()
            {
                FdsIpos = ipos
            };
            _taskSequencer.Enqueue(obj => UpcomingIpoEvent.Invoke(this,
                    obj as FdsIposEventArgs),
                upcomingIpoEventArgs);
        }
        
        // Dispatch update for Recent IPO items
        private void DispatchRecentIpoUpdate(List<FdsIpoV2> ipos)
        {
            var recentIpoEventArgs = new FdsIposEventArgs()
            {
                FdsIpos = ipos
            };
            _taskSequencer.Enqueue(obj => RecentIpoEvent.Invoke(this,
                    obj as FdsIposEventArgs),
                recentIpoEventArgs);
        }
        
        // Dispatch update for Upcoming earning items
        private void DispatchUpcomingEarningsUpdate(List<FdsUpcomingEarning> upcomingEarnings, 
            List<FdsSymbol> fdsSymbols)
        {
            // Both lists are never null: upcoming earnings come from the list helper, and the
            // symbol list is either from the helper or created empty.
            var fdsUpcomingEarningsEventArgs = new FdsUpcomingEarningsEventArgs()
            {
                FdsUpcomingEarnings = upcomingEarnings,
                FdsSymbols = fdsSymbols
            };
            _taskSequencer.Enqueue(obj => UpcomingEarningEvent.Invoke(this,
                    obj as FdsUpcomingEarningsEventArgs),
                    fdsUpcomingEarningsEventArgs);
        }
        
        // Dispatch update for Recent earning items
        private void DispatchRecentEarningsUpdate(List<FdsEarning> earnings)
        {
            var fdsEarningsEventArgs = new FdsEarningsEventArgs()
            {
                FdsEarnings = earnings,
            };
            _taskSequencer.Enqueue(obj => RecentEarningEvent.Invoke(this,
                    obj as FdsEarningsEventArgs),
                fdsEarningsEventArgs);
        }
        
        // Dispatch update for Upcoming earning by symbol items
        private void DispatchUpcomingEarningsBySymbolUpdate(List<FdsUpcomingEarning> upcomingEarnings, FdsSymbol fdsSymbol)
        {
            var fdsUpcomingEarningsEventArgs = new FdsUpcomingEarningsEventArgs()
            {
                FdsUpcomingEarnings = upcomingEarnings,
                FdsSymbols = new List<FdsSymbol>() { fdsSymbol }
            };
            _taskSequencer.Enqueue(obj => UpcomingEarningBySymbolEvent.Invoke(this,
                    obj as FdsUpcomingEarningsEventArgs),
                fdsUpcomingEarningsEventArgs);
        }
        
        // Dispatch update for Recent earning by symbol items
        private void DispatchEarningsBySymbolUpdate(List<FdsEarning> earnings)
        {
            // Reuses the recent-earnings args type, so the two earnings events differ only in
            // which event is raised.
            var recentEarningBySymbolEventArgs = new FdsEarningsEventArgs()
            {
                FdsEarnings = earnings
            };
            _taskSequencer.Enqueue(obj => EarningBySymbolEvent.Invoke(this,
                    obj as FdsEarningsEventArgs),
                recentEarningBySymbolEventArgs);
        }
        
        // Dispatch update for balance-sheets by symbol items
        private void DispatchBalanceSheetsBySymbolUpdate(List<FdsBalanceSheet> balanceSheets)
        {
            var fdsBalanceSheetsEventArgs = new FdsBalanceSheetsEventArgs()
            {
                FdsBalanceSheets = balanceSheets
            };
            _taskSequencer.Enqueue(obj => BalanceSheetBySymbolEvent.Invoke(this,
                    obj as FdsBalanceSheetsEventArgs),
                fdsBalanceSheetsEventArgs);
        }
        
        // Dispatch update for cash-flow items
        private void DispatchCashFlowsBySymbolUpdate(List<FdsCashFlow> cashFlows)
        {
            var fdsCashFlowsEventArgs = new FdsCashFlowsEventArgs()
            {
                FdsCashFlows = cashFlows
            };
            _taskSequencer.Enqueue(obj => CashFlowBySymbolEvent.Invoke(this,
                    obj as FdsCashFlowsEventArgs),
                fdsCashFlowsEventArgs);
        }
        
        // Dispatch update for fund-ownerships by symbol items
        private void DispatchFundOwnershipsBySymbolUpdate(List<FdsFundOwnership> fundOwnerships)
        {
            var fdsFundOwnershipsEventArgs = new FdsFundOwnershipsEventArgs()
            {
                FdsFundOwnerships = fundOwnerships
            };
            _taskSequencer.Enqueue(obj => FundOwnershipBySymbolEvent.Invoke(this,
                    obj as FdsFundOwnershipsEventArgs),
                fdsFundOwnershipsEventArgs);
        }

        // Dispatch update for insider-rosters by symbol items
        private void DispatchInsiderRostersBySymbolUpdate(List<FdsInsiderRoster> insiderRosters)
        {
            var fdsInsiderRostersEventArgs = new FdsInsiderRostersEventArgs()
            {
                FdsInsiderRosters = insiderRosters
            };
            _taskSequencer.Enqueue(obj => InsiderRosterBySymbolEvent.Invoke(this,
                    obj as FdsInsiderRostersEventArgs),
                fdsInsiderRostersEventArgs);
        }
        
        // Dispatch update for institutional-ownerships by symbol items
        private void DispatchInstitutionalOwnershipsBySymbolUpdate(List<FdsInstitutionalOwnership> institutionalOwnerships)
        {
            var fdsInstitutionalOwnershipsEventArgs = new FdsInstitutionalOwnershipsEventArgs()
            {
                FdsInstitutionalOwnerships = institutionalOwnerships
            };
            _taskSequencer.Enqueue(obj => InstitutionalOwnershipBySymbolEvent.Invoke(this,
                    obj as FdsInstitutionalOwnershipsEventArgs),
                fdsInstitutionalOwnershipsEventArgs);
        }
        
        // Dispatch update for insider-transactions by symbol items
        private void DispatchInsiderTransactionsBySymbolUpdate(List<FdsInsiderTransaction> insiderTransactions)
        {
            var fdsInsiderTransactionsEventArgs = new FdsInsiderTransactionsEventArgs()
            {
                FdsInsiderTransactions = insiderTransactions
            };
            _taskSequencer.Enqueue(obj => InsiderTransactionBySymbolEvent.Invoke(this,
                    obj as FdsInsiderTransactionsEventArgs),
                fdsInsiderTransactionsEventArgs);
        }
        
        // Dispatch update for insider-summaries by symbol items
        private void DispatchInsiderSummariesBySymbolUpdate(List<FdsInsiderSummary> insiderSummaries)
        {
            var fdsInsiderSummariesEventArgs = new FdsInsiderSummariesEventArgs()
            {
                FdsInsiderSummaries = insiderSummaries
            };
            _taskSequencer.Enqueue(obj => InsiderSummaryBySymbolEvent.Invoke(this,
                    obj as FdsInsiderSummariesEventArgs),
                fdsInsiderSummariesEventArgs);
        }
        
        // Dispatch update for symbol industries
        private void DispatchSymbolIndustriesUpdate(List<FdsCompany> companies)
        {
            var fdsCompaniesEventArgs = new FdsCompaniesEventArgs()
            {
                FdsCompanies = companies
            };
            _taskSequencer.Enqueue(obj => SymbolIndustriesEvent.Invoke(this,
                    obj as FdsCompaniesEventArgs),
                fdsCompaniesEventArgs);
        }

        /// <summary>
        /// Mutates the caller's Request so it records RequestResult.Failure and the exception
        /// message. Every call site in this class passes a newly built, non-null Request.
        /// </summary>
        private static void HandleExceptions(Exception e, Request request)
        {
            request.Result = RequestResult.Failure;
            request.Message = e.Message;

            LogException(e);
        }

        /// <summary>
        /// Logs the message, source and stack trace of the exception and of one level of inner
        /// exception. If e wraps A and A wraps B, the details of B are not logged.
        /// </summary>
        private static void LogException(Exception e)
        {
            var errorMessage = new StringBuilder($"FinancialDataService: An exception occurred.");

            errorMessage.AppendFormat("\nException: {0} Source: {1}", e.Message, e.Source);
            errorMessage.AppendFormat("\nStackTrace: {0}", e.StackTrace);

            if (e.InnerException != null)
            {
                errorMessage.AppendFormat("\nInner Exception: {0} Source: {1}", e.InnerException.Message,
                    e.InnerException.Source);
                errorMessage.AppendFormat("\nStackTrace: {0}", e.InnerException.StackTrace);
            }

            // Written at Debug level under the service's log source, like the constructor's
            // address messages.
            LoggerClass.Instance.Debug(LogSource.FinancialDataService, errorMessage.ToString());
        }
    }
}
