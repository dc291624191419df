/*
 * Holds one Fibonacci level ratio with its label text, and replaces each literal "%$" in a label
 * with a price string.
 */
using System.Text.RegularExpressions;

namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
   public class FiboLevel
   {
      private const string Pattern = @"\%\$";

      public decimal Level { get; set; }
      public string Description { get; set; }

      public static string ReplaceToPrice(string description, string price)
      {
         return Regex.Replace(description, Pattern, price);
      }
   }
}
