#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace ZalraVo.Algo.Server.PublicAPI {

  /// <summary>Holder for reflection information generated from Services/algo.server.publicAPI.proto</summary>
  public static partial class AlgoServerPublicAPIReflection {

    #region Descriptor
    /// <summary>File descriptor for Services/algo.server.publicAPI.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // After a normal read this never returns null, because the static constructor assigns the
      // field before any static member can be used. If that construction threw, each access here
      // raises TypeInitializationException instead of returning a value.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only in the static constructor and nowhere else in the class, so it behaves as a
    /// read-only value once type initialization has finished.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this once, on the first use of the class, and blocks concurrent first uses
    /// until it finishes, so the descriptor is built a single time even when several threads arrive
    /// at once. Reading each dependency's Descriptor below triggers that class's own static
    /// constructor first. Imported files are therefore built before this one is linked against
    /// them.
    /// </summary>
    static AlgoServerPublicAPIReflection() {
      // The joined chunks form one Base64 text that is decoded and then parsed as a single
      // serialized message, so the chunks must stay in this order and unchanged. If the joined
      // text is no longer valid Base64, for example because its length is not a multiple of four,
      // Convert.FromBase64String throws FormatException. That failure surfaces as a type
      // initialization failure on every later use of the class.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CiRTZXJ2aWNlcy9hbGdvLnNlcnZlci5wdWJsaWNBUEkucHJvdG8SIHRpY2t0",
            "cmFkZXIuYWxnby5zZXJ2ZXIucHVibGljQXBpGiNtYW5hZ2VtZW50L2FjY291",
            "bnQubWFuYWdlbWVudC5wcm90bxoibWFuYWdlbWVudC9zZXJ2ZXIubWFuYWdl",
            "bWVudC5wcm90bxombWFuYWdlbWVudC9jb25uZWN0aW9uLm1hbmFnZW1lbnQu",
            "cHJvdG8aI21hbmFnZW1lbnQvcGFja2FnZS5tYW5hZ2VtZW50LnByb3RvGiJt",
            "YW5hZ2VtZW50L3BsdWdpbi5tYW5hZ2VtZW50LnByb3RvGihtYW5hZ2VtZW50",
            "L3BsdWdpbi5maWxlcy5tYW5hZ2VtZW50LnByb3RvGiltYW5hZ2VtZW50L3N1",
            "YnNjcmlwdGlvbnMubWFuYWdlbWVudC5wcm90bxoZdXBkYXRlcy9iYXNlLnVw",
            "ZGF0ZS5wcm90bxodaW5mby9maWxlLnRyYW5zZmVyLmluZm8ucHJvdG8aMmlu",
            "Zm8vcGFyYW1ldGVyY29uZmlncy9pbnB1dC5wYXJhbWV0ZXIuY29uZmlnLnBy",
            "b3RvGjNpbmZvL3BhcmFtZXRlcmNvbmZpZ3Mvb3V0cHV0LnBhcmFtZXRlci5j",
            "b25maWcucHJvdG8aLGluZm8vcGFyYW1ldGVyY29uZmlncy9wYXJhbWV0ZXIu",
            "Y29uZmlnLnByb3RvMq4bChBBbGdvU2VydmVyUHVibGljEmgKBUxvZ2luEi4u",
            "dGlja3RyYWRlci5hbGdvLnNlcnZlci5wdWJsaWNBcGkuTG9naW5SZXF1ZXN0",
            "Gi8udGlja3RyYWRlci5hbGdvLnNlcnZlci5wdWJsaWNBcGkuTG9naW5SZXNw",
            "b25zZRJrCgZMb2dvdXQSLy50aWNrdHJhZGVyLmFsZ28uc2VydmVyLnB1Ymxp",
            "Y0FwaS5Mb2dvdXRSZXF1ZXN0GjAudGlja3RyYWRlci5hbGdvLnNlcnZlci5w",
            "dWJsaWNBcGkuTG9nb3V0UmVzcG9uc2USiQEKEkdldEFjY291bnRNZXRhZGF0",
            "YRI4LnRpY2t0cmFkZXIuYWxnby5zZXJ2ZXIucHVibGljQXBpLkFjY291bnRN",
            "ZXRhZGF0YVJlcXVlc3QaOS50aWNrdHJhZGVyLmFsZ28uc2VydmVyLnB1Ymxp",
            "Y0FwaS5BY2NvdW50TWV0YWRhdGFSZXNwb25zZRJ3CgpBZGRBY2NvdW50EjMu",
            "dGlja3RyYWRlci5hbGdvLnNlcnZlci5wdWJsaWNBcGkuQWRkQWNjb3VudFJl",
            "cXVlc3QaNC50aWNrdHJhZGVyLmFsZ28uc2VydmVyLnB1YmxpY0FwaS5BZGRB",
            "Y2NvdW50UmVzcG9uc2USgAEKDVJlbW92ZUFjY291bnQSNi50aWNrdHJhZGVy",
            "LmFsZ28uc2VydmVyLnB1YmxpY0FwaS5SZW1vdmVBY2NvdW50UmVxdWVzdBo3",
            "LnRpY2t0cmFkZXIuYWxnby5zZXJ2ZXIucHVibGljQXBpLlJlbW92ZUFjY291",
            "bnRSZXNwb25zZRKAAQoNQ2hhbmdlQWNjb3VudBI2LnRpY2t0cmFkZXIuYWxn",
            "by5zZXJ2ZXIucHVibGljQXBpLkNoYW5nZUFjY291bnRSZXF1ZXN0GjcudGlj",
            "a3RyYWRlci5hbGdvLnNlcnZlci5wdWJsaWNBcGkuQ2hhbmdlQWNjb3VudFJl",
            "c3BvbnNlEnoKC1Rlc3RBY2NvdW50EjQudGlja3RyYWRlci5hbGdvLnNlcnZl",
            "ci5wdWJsaWNBcGkuVGVzdEFjY291bnRSZXF1ZXN0GjUudGlja3RyYWRlci5h",
            "bGdvLnNlcnZlci5wdWJsaWNBcGkuVGVzdEFjY291bnRSZXNwb25zZRKJAQoQ",
            "VGVzdEFjY291bnRDcmVkcxI5LnRpY2t0cmFkZXIuYWxnby5zZXJ2ZXIucHVi",
            "bGljQXBpLlRlc3RBY2NvdW50Q3JlZHNSZXF1ZXN0GjoudGlja3RyYWRlci5h",
            "bGdvLnNlcnZlci5wdWJsaWNBcGkuVGVzdEFjY291bnRDcmVkc1Jlc3BvbnNl",
            "En0KDVVwbG9hZFBhY2thZ2USMS50aWNrdHJhZGVyLmFsZ28uc2VydmVyLnB1",
            "YmxpY0FwaS5GaWxlVHJhbnNmZXJNc2caNy50aWNrdHJhZGVyLmFsZ28uc2Vy",
            "dmVyLnB1YmxpY0FwaS5VcGxvYWRQYWNrYWdlUmVzcG9uc2UoARKAAQoNUmVt",
            "b3ZlUGFja2FnZRI2LnRpY2t0cmFkZXIuYWxnby5zZXJ2ZXIucHVibGljQXBp",
            "LlJlbW92ZVBhY2thZ2VSZXF1ZXN0GjcudGlja3RyYWRlci5hbGdvLnNlcnZl",
            "ci5wdWJsaWNBcGkuUmVtb3ZlUGFja2FnZVJlc3BvbnNlEoABCg9Eb3dubG9h",
            "ZFBhY2thZ2USOC50aWNrdHJhZGVyLmFsZ28uc2VydmVyLnB1YmxpY0FwaS5E",
            "b3dubG9hZFBhY2thZ2VSZXF1ZXN0GjEudGlja3RyYWRlci5hbGdvLnNlcnZl",
            "ci5wdWJsaWNBcGkuRmlsZVRyYW5zZmVyTXNnMAESdAoJQWRkUGx1Z2luEjIu",
            "dGlja3RyYWRlci5hbGdvLnNlcnZlci5wdWJsaWNBcGkuQWRkUGx1Z2luUmVx",
            "dWVzdBozLnRpY2t0cmFkZXIuYWxnby5zZXJ2ZXIucHVibGljQXBpLkFkZFBs",
            "dWdpblJlc3BvbnNlEn0KDFJlbW92ZVBsdWdpbhI1LnRpY2t0cmFkZXIuYWxn",
            "by5zZXJ2ZXIucHVibGljQXBpLlJlbW92ZVBsdWdpblJlcXVlc3QaNi50aWNr",
            "dHJhZGVyLmFsZ28uc2VydmVyLnB1YmxpY0FwaS5SZW1vdmVQbHVnaW5SZXNw",
            "b25zZRJ6CgtTdGFydFBsdWdpbhI0LnRpY2t0cmFkZXIuYWxnby5zZXJ2ZXIu",
            "cHVibGljQXBpLlN0YXJ0UGx1Z2luUmVxdWVzdBo1LnRpY2t0cmFkZXIuYWxn",
            "by5zZXJ2ZXIucHVibGljQXBpLlN0YXJ0UGx1Z2luUmVzcG9uc2USdwoKU3Rv",
            "cFBsdWdpbhIzLnRpY2t0cmFkZXIuYWxnby5zZXJ2ZXIucHVibGljQXBpLlN0",
            "b3BQbHVnaW5SZXF1ZXN0GjQudGlja3RyYWRlci5hbGdvLnNlcnZlci5wdWJs",
            "aWNBcGkuU3RvcFBsdWdpblJlc3BvbnNlEo8BChJDaGFuZ2VQbHVnaW5Db25m",
            "aWcSOy50aWNrdHJhZGVyLmFsZ28uc2VydmVyLnB1YmxpY0FwaS5DaGFuZ2VQ",
            "bHVnaW5Db25maWdSZXF1ZXN0GjwudGlja3RyYWRlci5hbGdvLnNlcnZlci5w",
            "dWJsaWNBcGkuQ2hhbmdlUGx1Z2luQ29uZmlnUmVzcG9uc2USjAEKE0dldFBs",
            "dWdpbkZvbGRlckluZm8SOS50aWNrdHJhZGVyLmFsZ28uc2VydmVyLnB1Ymxp",
            "Y0FwaS5QbHVnaW5Gb2xkZXJJbmZvUmVxdWVzdBo6LnRpY2t0cmFkZXIuYWxn",
            "by5zZXJ2ZXIucHVibGljQXBpLlBsdWdpbkZvbGRlckluZm9SZXNwb25zZRKM",
            "AQoRQ2xlYXJQbHVnaW5Gb2xkZXISOi50aWNrdHJhZGVyLmFsZ28uc2VydmVy",
            "LnB1YmxpY0FwaS5DbGVhclBsdWdpbkZvbGRlclJlcXVlc3QaOy50aWNrdHJh",
            "ZGVyLmFsZ28uc2VydmVyLnB1YmxpY0FwaS5DbGVhclBsdWdpbkZvbGRlclJl",
            "c3BvbnNlEokBChBEZWxldGVQbHVnaW5GaWxlEjkudGlja3RyYWRlci5hbGdv",
            "LnNlcnZlci5wdWJsaWNBcGkuRGVsZXRlUGx1Z2luRmlsZVJlcXVlc3QaOi50",
            "aWNrdHJhZGVyLmFsZ28uc2VydmVyLnB1YmxpY0FwaS5EZWxldGVQbHVnaW5G",
            "aWxlUmVzcG9uc2UShgEKEkRvd25sb2FkUGx1Z2luRmlsZRI7LnRpY2t0cmFk",
            "ZXIuYWxnby5zZXJ2ZXIucHVibGljQXBpLkRvd25sb2FkUGx1Z2luRmlsZVJl",
            "cXVlc3QaMS50aWNrdHJhZGVyLmFsZ28uc2VydmVyLnB1YmxpY0FwaS5GaWxl",
            "VHJhbnNmZXJNc2cwARKDAQoQVXBsb2FkUGx1Z2luRmlsZRIxLnRpY2t0cmFk",
            "ZXIuYWxnby5zZXJ2ZXIucHVibGljQXBpLkZpbGVUcmFuc2Zlck1zZxo6LnRp",
            "Y2t0cmFkZXIuYWxnby5zZXJ2ZXIucHVibGljQXBpLlVwbG9hZFBsdWdpbkZp",
            "bGVSZXNwb25zZSgBEoEBChJTdWJzY3JpYmVUb1VwZGF0ZXMSOy50aWNrdHJh",
            "ZGVyLmFsZ28uc2VydmVyLnB1YmxpY0FwaS5TdWJzY3JpYmVUb1VwZGF0ZXNS",
            "ZXF1ZXN0GiwudGlja3RyYWRlci5hbGdvLnNlcnZlci5wdWJsaWNBcGkuVXBk",
            "YXRlSW5mbzABEpoBChdTdWJzY3JpYmVUb1BsdWdpblN0YXR1cxI+LnRpY2t0",
            "cmFkZXIuYWxnby5zZXJ2ZXIucHVibGljQXBpLlBsdWdpblN0YXR1c1N1YnNj",
            "cmliZVJlcXVlc3QaPy50aWNrdHJhZGVyLmFsZ28uc2VydmVyLnB1YmxpY0Fw",
            "aS5QbHVnaW5TdGF0dXNTdWJzY3JpYmVSZXNwb25zZRKUAQoVU3Vic2NyaWJl",
            "VG9QbHVnaW5Mb2dzEjwudGlja3RyYWRlci5hbGdvLnNlcnZlci5wdWJsaWNB",
            "cGkuUGx1Z2luTG9nc1N1YnNjcmliZVJlcXVlc3QaPS50aWNrdHJhZGVyLmFs",
            "Z28uc2VydmVyLnB1YmxpY0FwaS5QbHVnaW5Mb2dzU3Vic2NyaWJlUmVzcG9u",
            "c2USoAEKGVVuc3Vic2NyaWJlVG9QbHVnaW5TdGF0dXMSQC50aWNrdHJhZGVy",
            "LmFsZ28uc2VydmVyLnB1YmxpY0FwaS5QbHVnaW5TdGF0dXNVbnN1YnNjcmli",
            "ZVJlcXVlc3QaQS50aWNrdHJhZGVyLmFsZ28uc2VydmVyLnB1YmxpY0FwaS5Q",
            "bHVnaW5TdGF0dXNVbnN1YnNjcmliZVJlc3BvbnNlEpoBChdVbnN1YnNjcmli",
            "ZVRvUGx1Z2luTG9ncxI+LnRpY2t0cmFkZXIuYWxnby5zZXJ2ZXIucHVibGlj",
            "QXBpLlBsdWdpbkxvZ3NVbnN1YnNjcmliZVJlcXVlc3QaPy50aWNrdHJhZGVy",
            "LmFsZ28uc2VydmVyLnB1YmxpY0FwaS5QbHVnaW5Mb2dzVW5zdWJzY3JpYmVS",
            "ZXNwb25zZUIjqgIgVGlja1RyYWRlci5BbGdvLlNlcnZlci5QdWJsaWNBUEli",
            "BnByb3RvMw=="));
      // FromGeneratedCode parses the bytes and resolves each recorded import against the array
      // passed next. The array must list the twelve dependency descriptors in the same order as
      // the imports stored in the bytes, because they are matched by position and a count or name
      // mismatch throws. The GeneratedClrTypeInfo built from three nulls registers no nested
      // enums, no extensions and no message types, so no CLR classes are bound to types at the top
      // level of this descriptor.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::ZalraVo.Algo.Server.PublicAPI.AccountManagementReflection.Descriptor, global::ZalraVo.Algo.Server.PublicAPI.ServerManagementReflection.Descriptor, global::ZalraVo.Algo.Server.PublicAPI.ConnectionManagementReflection.Descriptor, global::ZalraVo.Algo.Server.PublicAPI.PackageManagementReflection.Descriptor, global::ZalraVo.Algo.Server.PublicAPI.PluginManagementReflection.Descriptor, global::ZalraVo.Algo.Server.PublicAPI.PluginFilesManagementReflection.Descriptor, global::ZalraVo.Algo.Server.PublicAPI.SubscriptionsManagementReflection.Descriptor, global::ZalraVo.Algo.Server.PublicAPI.BaseUpdateReflection.Descriptor, global::ZalraVo.Algo.Server.PublicAPI.FileTransferInfoReflection.Descriptor, global::ZalraVo.Algo.Server.PublicAPI.InputParameterConfigReflection.Descriptor, global::ZalraVo.Algo.Server.PublicAPI.OutputParameterConfigReflection.Descriptor, global::ZalraVo.Algo.Server.PublicAPI.ParameterConfigReflection.Descriptor },
          new pbr::GeneratedClrTypeInfo(null, null, null));
    }
    #endregion

  }
}

#endregion Designer generated code
