/*
 * Plain models for dividend and split corporate actions, with no serialization attributes.
 */
using System;

namespace ZalraVo.Terminal.FinancialDataService.BusinessObjects;

public class FdsDividend
{
	public string Ticker { get; set; }
	public string Symbol { get; set; }
	public string Type { get; set; }
	public DateTime ExDate { get; set; }
	public DateTime PaymentDate { get; set; }
	public DateTime RecordDate { get; set; }
	public DateTime DeclaredDate { get; set; }
	public double Amount { get; set; }
	public string Currency { get; set; }
	public string Description { get; set; }
	public string Frequency { get; set; }
	public string Flag { get; set; }
	public string Id { get; set; }
}

/// <summary>
/// Every split field is nullable, so a missing factor, date or ratio stays null. The dates of
/// FdsDividend are not nullable and stay at DateTime.MinValue when unset.
/// </summary>
public class FinancialDataServiceSplit
{
    public string Ticker { get; set; }
    public string Symbol { get; set; }
    public int? ForFactor { get; set; }
    public int? FromFactor { get; set; }
    public DateTime? ExDate { get; set; }
    public DateTime? DeclaredDate { get; set; }
    public double? Ratio { get; set; }
    public int? ToFactor { get; set; }
    public string Description { get; set; }
    public string Id { get; set; }
}
