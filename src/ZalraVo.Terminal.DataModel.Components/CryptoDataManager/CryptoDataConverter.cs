/*
 * Maps crypto asset data from the financial data service's Cds types into the terminal's
 * CryptoAsset model. ToCryptoAsset is the entry point and hands each part to a private extension
 * method for links, extended links, stats, description, team or quote. Those methods turn null
 * input into an empty object, or into null for quotes, so a partly filled source still yields a
 * usable asset. The quote is picked from the stats' currency dictionary in a fixed order: USD,
 * then EUR, then any remaining entry.
 */
using System.Collections.Generic;
using System.Linq;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.FinancialDataService.BusinessObjects.CryptoData;

namespace ZalraVo.Terminal.DataModel.Components.CryptoDataManager
{
    public static class CryptoDataConverter
    {
        /// <summary>
        /// Type values searched for in ToLinksExtended; string == is ordinal and case-sensitive, so
        /// an entry typed "Twitter" is not matched.
        /// </summary>
        private static string MessageBoardKey = "message_board";
        private static string TwitterdKey = "twitter";
        private static string BlogKey = "blog";
        private static string WalletKey = "wallet";
        /// <summary>
        /// Quote currencies tried first and second; the matched key is also written into the
        /// quote's Currency.
        /// </summary>
        private const string UsdAsset = "USD";
        private const string EurAsset = "EUR";

        public static CryptoAsset ToCryptoAsset(this CdsAsset asset)
        {
            if (asset == null) return null;

            return new CryptoAsset
            {
                Name = asset.Name,
                ExtendedName = asset.ExtendedName,
                Links = asset.Description?.Links.ToCryptoAssetLinks(),
                ExtendedLinks = asset.Description?.LinksExtended.ToLinksExtended(),
                WhitepaperLink = asset.Description?.Whitepaper?.Link,
                Stats = asset.Stats.ToCryptoAssetStats(),
                Quote = asset.Stats?.Quotes.SelectCryptoAssetQuoteWithHighestPriority(),
                Description = asset.Description.ToCryptoAssetDescription()
            };
        }

        private static CryptoAssetLinks ToCryptoAssetLinks(this CdsLinks links)
        {
            if (links == null)
                return new CryptoAssetLinks();

            return new CryptoAssetLinks()
            {
                Explorer = links.Explorer,
                Facebook = links.Facebook,
                Reddit = links.Reddit,
                SourceCode = links.SourceCode,
                Website = links.Website,
                Youtube = links.Youtube
            };
        }

        private static CryptoAssetExtendedLinks ToLinksExtended(this List<CdsLinksExtended> inputLinks)
        {
            var links = new CryptoAssetExtendedLinks();
            if (inputLinks == null)
                return links;

            // Only the first entry of each type is taken; later duplicates and entries of other
            // types are ignored, and a matched entry with a null Url leaves the property null.
            var messageBoardLink = inputLinks.FirstOrDefault(l => l.Type == MessageBoardKey);
            if (messageBoardLink != null)
            {
                links.MessageBoard = messageBoardLink.Url;
            }

            var twitterLink = inputLinks.FirstOrDefault(l => l.Type == TwitterdKey);
            if (twitterLink != null)
            {
                links.Twitter = twitterLink.Url;
            }

            var blogLink = inputLinks.FirstOrDefault(l => l.Type == BlogKey);
            if (blogLink != null)
            {
                links.Blog = blogLink.Url;
            }

            var walletlink = inputLinks.FirstOrDefault(l => l.Type == WalletKey);
            if (walletlink != null)
            {
                links.Wallet = walletlink.Url;
            }

            return links;
        }

        private static CryptoAssetStats ToCryptoAssetStats(this CdsAssetStats stats)
        {
            if (stats == null)
                return new CryptoAssetStats();

            return new CryptoAssetStats
            {
                LastUpdated = stats.LastUpdated,
                CirculatingSupply = stats.CirculatingSupply,
                TotalSupply = stats.TotalSupply,
                MaxSupply = stats.MaxSupply,
                BetaValue = stats.BetaValue
            };
        }

        private static CryptoAssetDescription ToCryptoAssetDescription(this CdsDescription description)
        {
            if (description == null)
                return new CryptoAssetDescription();

            return new CryptoAssetDescription
            {
                IsActive = description.IsActive,
                Type = description.Type,
                Team = ToCryptoAssetTeamList(description.Team),
                Description = description.Description,
                Message = description.Message,
                OpenSource = description.OpenSource,
                StartedAt = description.StartedAt,
                DevelopmentStatus = description.DevelopmentStatus,
                HardwareWallet = description.HardwareWallet,
                ProofType = description.ProofType,
                OrgStructure = description.OrgStructure,
                HashAlgorithm = description.HashAlgorithm,
                FirstDataAt = description.FirstDataAt,
                LastDataAt = description.LastDataAt,
            };
        }

        /// <summary>
        /// Maps team entries one to one in input order; a null list gives an empty list, and each
        /// entry is dereferenced, so entries must be non-null.
        /// </summary>
        public static List<CryptoAssetTeam> ToCryptoAssetTeamList(this List<CdsTeam> cdsTeam)
        {
            if (cdsTeam == null)
                return new List<CryptoAssetTeam>();

            return cdsTeam.Select(x => new CryptoAssetTeam()
            {
                Id = x.Id,
                Name = x.Name,
                Position = x.Position
            }).ToList();
        }

        /// <summary>
        /// Picks one quote by priority: USD, then EUR, then the first entry the dictionary
        /// enumerates. For example, {"USD": null, "EUR": q} returns q as EUR because a null value
        /// is skipped, and {"GBP": q} returns q as GBP. Lookups use the dictionary's own key
        /// comparer.
        /// </summary>
        private static CryptoAssetQuote SelectCryptoAssetQuoteWithHighestPriority(this Dictionary<string, CdsQuote> quotes)
        {
            if (quotes == null)
                return null;

            if (quotes.TryGetValue(UsdAsset, out var mainQuote) && mainQuote is not null)
            {
                return mainQuote.ToCryptoAssetQuote(UsdAsset);
            }
            if (quotes.TryGetValue(EurAsset, out var alternativeQuote) && alternativeQuote is not null)
            {
                return alternativeQuote.ToCryptoAssetQuote(EurAsset);
            }

            // Fallback when neither USD nor EUR has a value. Only the first enumerated entry is
            // tried, so a null value there returns null even if later entries hold quotes.
            if (quotes.Any())
            {
                var firstQuote = quotes.FirstOrDefault();
                if (firstQuote.Value != null)
                {
                    return firstQuote.Value.ToCryptoAssetQuote(firstQuote.Key);
                }
            }

            return null;
        }

        /// <summary>
        /// The currency comes from the dictionary key the quote was found under.
        /// </summary>
        private static CryptoAssetQuote ToCryptoAssetQuote(this CdsQuote quote, string currency)
        {
            if (quote == null)
                return null;

            return new CryptoAssetQuote
            {
                Currency = currency,
                Price = quote.Price,
                Volume24H = quote.Volume24H,
                Volume24HChange24H = quote.Volume24HChange24H,
                MarketCap = quote.MarketCap,
                MarketCapChange24H = quote.MarketCapChange24H,
                PercentChange12H = quote.PercentChange12H,
                PercentChange24H = quote.PercentChange24H,
                PercentChange7D = quote.PercentChange7D,
                PercentChange30D = quote.PercentChange30D,
                PercentChange1Y = quote.PercentChange1Y
            };
        }
    }
}
