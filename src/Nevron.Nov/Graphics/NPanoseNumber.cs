using System;
using Nevron.Nov.Internal;

namespace Nevron.Nov.Graphics
{
  /// <summary>
  /// Represents PANOSE classification number. Please refer to http://www.microsoft.com/msdn/opentype/panose.htm for more information.
  /// </summary>
  public sealed class NPanoseNumber : INDeeplyCloneable
  {
    #region Internal Fields
    internal byte[] bytes;
    #endregion 
    #region Constructors
    /// <summary>
    /// Default constructor
    /// </summary>
    public NPanoseNumber()
    {
      bytes = new byte[10];
    }
    
    /// <summary>
    /// Constructor that creates a new PANOSE field using the specified bytes.
    /// </summary>
    /// <param name="bytes">Array of bytes</param>
    public NPanoseNumber(byte[] bytes)
    {
      // Exactly 10 bytes are required; null or another length throws ArgumentException.
      if (bytes == null || bytes.Length != 10)
      {
        throw new ArgumentException("The byte array must be with length 10", "bytes");
      }
      this.bytes = bytes;
    }
    #endregion
    #region Properties
    #endregion
    #region Methods
    /// <summary>
    /// Method that performs a deep memberwise clone of this instance.
    /// </summary>
    /// <returns>The object that is clone of this instance.</returns>
    public object DeepClone()
    {
      // Passes the same array, so the clone and the original share bytes.
      return new NPanoseNumber(this.bytes);
    }
    /// <summary>
    /// Scoring depends on the handler chosen for these bytes.
    /// </summary>
    internal long ReadValue(CacheLimits ifield)
    {
      return RecordHandler.ForRecord(bytes).ComputeScore(bytes, ifield);
    }
    internal bool IsLatinTextFamily()
    {
      SymbolRecordHandler handler = RecordHandler.ForRecord(bytes) as SymbolRecordHandler;
      // Faces whose bytes do not yield a SymbolRecordHandler are never reported as Latin text.
      if (handler == null)
      {
        return false;
      }
      return SymbolRecordHandler.HasPositiveSide(bytes);
    }
    internal bool IsSymbolFamily()
    {
      SymbolRecordHandler handler = RecordHandler.ForRecord(bytes) as SymbolRecordHandler;
      if (handler == null)
      {
        return false;
      }
      return SymbolRecordHandler.IsFullCycle(bytes);
    }
    #endregion
  }
}
