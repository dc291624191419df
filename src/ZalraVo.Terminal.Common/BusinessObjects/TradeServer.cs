/*
 * Describes a server entry in two forms. The obsolete TradeSrv keeps a name, an address and four
 * port numbers. TradeServer serializes by data contract; its name and address identify it and feed
 * a hashed Id, and UpdateTradeServerInfo fills in its display names and web addresses. TradeServer
 * also builds a display description and clones all six fields.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
  [ObsoleteAttribute("The TradeSrv is used only for backward compatibility. Use TradeServer instead of it.")]
  public class TradeSrv
  {
    [DataMember]
    public string Name { get; set; }

    [DataMember]
    public string Address { get; set; }

    /// <summary>
    /// XmlIgnore keeps the ports out of XML, so a deserialized instance keeps the constructor
    /// defaults 5001 to 5004.
    /// </summary>
    [XmlIgnore]
    public int NonSecureFeedPort { get; set; }

    [XmlIgnore]
    public int NonSecureTradePort { get; set; }

    [XmlIgnore]
    public int SecureFeedPort { get; set; }

    [XmlIgnore]
    public int SecureTradePort { get; set; }

    public TradeSrv()
    {
      NonSecureFeedPort = 5001;
      NonSecureTradePort = 5002;
      SecureFeedPort = 5003;
      SecureTradePort = 5004;
    }

    public override string ToString()
    {
      return string.Format("{0} ({1})", Name, Address);
    }
  }

  [DataContract(Namespace = "ZalraVo.Terminal", Name = "TradeServer")]
  public class TradeServer : ICloneable
  {
    /// <summary>
    /// The explicit DataMember names fix the serialized element names apart from the private field
    /// names.
    /// </summary>
    [DataMember(Name = "Name")]
    private string _name;

    [DataMember(Name = "Address")]
    private string _address;

    [DataMember(Name = "TradeServerName")]
    private string _tradeServerName;        // user friendly trade server name

    [DataMember(Name = "CompanyName")]
    private string _companyName;            // user friendly company name

    [DataMember(Name = "WebTerminalAddress")]
    private string _webTerminalAddress;     // user friendly web terminal address

    [DataMember(Name = "WebCabinetAddress")]
    private string _webCabinetAddress;      // user friendly web cabinet address

    /// <summary>
    /// SHA-1 hashes the UTF-32 bytes of name/address and the result is Base64 encoded, so the same
    /// pair always gives the same 28-character id; renaming or moving the server changes it.
    /// </summary>
    public string Id => Convert.ToBase64String(SHA1.Create().ComputeHash(Encoding.UTF32.GetBytes($"{_name}/{_address}")));
    public string Name => _name;
    /// <summary>
    /// Address is the only settable property, and setting it changes Id.
    /// </summary>
    public string Address { get { return _address; } set { _address = value; } }
    public string TradeServerName => _tradeServerName;
    public string CompanyName => _companyName;
    public string WebTerminalAddress => _webTerminalAddress;
    public string WebCabinetAddress => _webCabinetAddress;
    public bool IsValid => !string.IsNullOrEmpty(_name) && !string.IsNullOrEmpty(_address);
    public string TradeServerDescription
    {
      get
      {
        // The friendly name falls back to Name; if it equals the address, only the address shows,
        // otherwise the result reads "Live (host)".
        var srvName = string.IsNullOrEmpty(_tradeServerName) ? _name : _tradeServerName;
        return srvName == _address ? _address : $"{srvName} ({_address})";
      }
    }

    // in order to use this class as data part of XAML standard serializer
    public TradeServer()
    {
      // This constructor leaves name and address null but the friendly fields empty, while the
      // two-argument constructor leaves the friendly fields null.
      _tradeServerName = string.Empty;
      _companyName = string.Empty;
      _webTerminalAddress = string.Empty;
      _webCabinetAddress = string.Empty;
    }

    public TradeServer(string name, string address)
    {
      _name = name;
      _address = address;
    }

    public void UpdateTradeServerInfo(string tradeServerName, string companyName, string webTerminalAddress, string webCabinetAddress)
    {
      _tradeServerName = tradeServerName;
      _companyName = companyName;
      _webTerminalAddress = webTerminalAddress;
      _webCabinetAddress = webCabinetAddress;
    }

    public override string ToString()
    {
      return $"{_name} ({_address})";
    }

    public object Clone()
    {
      // Strings are immutable, so copying these six fields gives a fully independent clone.
      return new TradeServer(_name, _address)
      {
        _tradeServerName = _tradeServerName,
        _companyName = _companyName,
        _webTerminalAddress = _webTerminalAddress,
        _webCabinetAddress = _webCabinetAddress
      };
    }
  }
}
