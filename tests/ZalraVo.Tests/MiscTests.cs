/*
 * Checks two helpers: one numbers a file name until no file in the directory has it, and one joins
 * URL parts.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using WPFLocalizeExtension.Engine;
using Xunit;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Misc.Extensions;
using ZalraVo.Terminal.Misc.ViewModels;

namespace ZalraVo.Tests
{
    public class MiscTests
    {
        [Fact]
        public void GetUniqueFileName_NumbersTheNameUntilNoFileHasIt()
        {
            // A fresh directory for each run, removed with its contents in finally even when an
            // assertion fails.
            var directory = Directory.CreateTempSubdirectory().FullName;
            try
            {
                File.WriteAllText(Path.Combine(directory, "Report.csv"), "");
                File.WriteAllText(Path.Combine(directory, "Report(1).csv"), "");

                // Report.csv and Report(1).csv are taken, so the first free number is 2; Other.csv
                // is free and keeps its name without a number.
                Assert.Equal("Report(2).csv", FileExtensions.GetUniqueFileName(directory, "Report", "csv"));
                Assert.Equal("Other.csv", FileExtensions.GetUniqueFileName(directory, "Other", "csv"));
            }
            finally
            {
                Directory.Delete(directory, true);
            }
        }

        [Fact]
        public void CombineUrl_JoinsThePartsWithOneSlash()
        {
            // Slashes and backslashes at the edges of the parts are dropped, and one slash goes
            // between each pair of parts, so the part /api\ joins as api and the trailing slash of
            // the host is not doubled.
            Assert.Equal("https://host/api/v1/items", UrlExtensions.CombineUrl("https://host/", "/api\\", "v1", "/items"));
        }
    }
}
