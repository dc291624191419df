/*
 * Builds, once per process, the protobuf file descriptor for the drawable message schema and
 * exposes it through Descriptor. The static constructor decodes a serialized descriptor embedded
 * as base64 text. It links that descriptor to three dependency descriptors: the well-known wrapper
 * types, CommonReflection and RuntimePackageReflection. It then binds each message in the schema
 * to its CLR class, parser and property names. After that, runtime reflection (field accessors,
 * enum lookups, JSON formatting) can work on those classes. Nothing here is mutable after
 * initialization, so every caller reading Descriptor sees the same instance.
 */
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using Google.Protobuf.WellKnownTypes;
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace ZalraVo.Algo.Domain {
    /// <summary>Holder for reflection information generated from drawable.proto</summary>
    public static class DrawableReflection {
        /// <summary>
        /// Holds the built descriptor. It is assigned only in the static constructor and never
        /// reassigned, so it acts as a write-once value. Because the runtime finishes the static
        /// constructor before any static member is used, code outside this class never sees it null
        /// on a normal path.
        /// </summary>
        private static pbr::FileDescriptor descriptor;

        /// <summary>
        /// Returns the shared descriptor. Reading this property is what triggers the static
        /// constructor on first use. If building the descriptor threw during that first use, this
        /// and every later access fails with a TypeInitializationException. It does not retry,
        /// because the runtime does not rerun a failed type initializer.
        /// </summary>
        public static pbr::FileDescriptor Descriptor {
            get { return descriptor; }
        }

        /// <summary>
        /// The runtime runs this type initializer exactly once, before the first access to any
        /// static member, and it serializes concurrent first accesses. That gives lazy, thread-safe
        /// construction without explicit locking. The dependency descriptors named below are read
        /// here, so their own static initializers run first. A failure in any of them surfaces as a
        /// failure here.
        /// </summary>
        static DrawableReflection() {
            // Joins the chunks in order and decodes them into the raw bytes of a serialized
            // descriptor. The chunks are only split for line length, so their order and every
            // character matter. A single changed, dropped or reordered character either makes
            // Convert.FromBase64String throw a FormatException, or yields bytes that no longer
            // parse as a descriptor. Either way the type initializer fails. The content must stay
            // consistent with the CLR types listed below, so it is edited only together with them.
            byte[] descriptorData = global::System.Convert.FromBase64String(
                string.Concat(
                  "Cg5kcmF3YWJsZS5wcm90bxIWdGlja3RyYWRlci5hbGdvLmRvbWFpbhoeZ29v",
                  "Z2xlL3Byb3RvYnVmL3dyYXBwZXJzLnByb3RvGgxjb21tb24ucHJvdG8aFXJ1",
                  "bnRpbWUucGFja2FnZS5wcm90byLjCAoIRHJhd2FibGUisQQKCk9iamVjdFR5",
                  "cGUSFwoTVU5LTk9XTl9PQkpFQ1RfVFlQRRAAEhEKDVZFUlRJQ0FMX0xJTkUQ",
                  "ARITCg9IT1JJWk9OVEFMX0xJTkUQAhIOCgpUUkVORF9MSU5FEAMSDQoJUkVD",
                  "VEFOR0xFEAQSDAoIVFJJQU5HTEUQBRILCgdFTExJUFNFEAYSCgoGU1lNQk9M",
                  "EAcSCAoEVEVYVBAIEgoKBkJJVE1BUBAJEgoKBkxFVkVMUxAeEgoKBkNZQ0xF",
                  "UxAfEhMKD0xJTl9SRUdfQ0hBTk5FTBAgEhMKD1NURF9ERVZfQ0hBTk5FTBAh",
                  "EhcKE0VRVUlESVNUQU5UX0NIQU5ORUwQIhINCglHQU5OX0xJTkUQKBIMCghH",
                  "QU5OX0ZBThApEg0KCUdBTk5fR1JJRBAqEgwKCEZJQk9fRkFOEDISDQoJRklC",
                  "T19BUkNTEDMSEAoMRklCT19DSEFOTkVMEDQSFAoQRklCT19SRVRSQUNFTUVO",
                  "VBA1EhMKD0ZJQk9fVElNRV9aT05FUxA2EhIKDkZJQk9fRVhQQU5TSU9OEDcS",
                  "FQoRQU5EUkVXU19QSVRDSEZPUksQOBIRCg1MQUJFTF9DT05UUk9MEGQSFQoR",
                  "UkVDVEFOR0xFX0NPTlRST0wQZRIQCgxFRElUX0NPTlRST0wQZhISCg5CVVRU",
                  "T05fQ09OVFJPTBBnEhIKDkJJVE1BUF9DT05UUk9MEGgSFgoSVEVYVF9CTE9D",
                  "S19DT05UUk9MEGkiPAoMU3ltYm9sQW5jaG9yEhcKE1VOS05PV05fQU5DSE9S",
                  "X1RZUEUQABIHCgNUT1AQARIKCgZCT1RUT00QAiJ6ChNDb250cm9sWmVyb1Bv",
                  "c2l0aW9uEiEKHVVOS05PV05fQ09OVFJPTF9aRVJPX1BPU0lUSU9OEAASDgoK",
                  "VVBQRVJfTEVGVBABEg8KC1VQUEVSX1JJR0hUEAISDgoKTE9XRVJfTEVGVBAD",
                  "Eg8KC0xPV0VSX1JJR0hUEAQiuwEKDFBvc2l0aW9uTW9kZRIZChVVTktOT1dO",
                  "X1BPU0lUSU9OX01PREUQABIMCghUT1BfTEVGVBABEg4KClRPUF9DRU5URVIQ",
                  "AhINCglUT1BfUklHSFQQAxIPCgtDRU5URVJfTEVGVBAEEgoKBkNFTlRFUhAF",
                  "EhAKDENFTlRFUl9SSUdIVBAGEg8KC0JPVFRPTV9MRUZUEAcSEQoNQk9UVE9N",
                  "X0NFTlRFUhAIEhAKDEJPVFRPTV9SSUdIVBAJIkkKDUdhbm5EaXJlY3Rpb24S",
                  "GgoWVU5LTk9XTl9HQU5OX0RJUkVDVElPThAAEgwKCFVQX1RSRU5EEAESDgoK",
                  "RE9XTl9UUkVORBACImAKC0xpbmVSYXlNb2RlEhkKFVVOS05PV05fTElORV9S",
                  "QVlfTU9ERRAAEgwKCFJBWV9OT05FEAESDAoIUkFZX0xFRlQQAhINCglSQVlf",
                  "UklHSFQQAxILCgdSQVlfQUxMEAQi0gcKEkRyYXdhYmxlT2JqZWN0SW5mbxIq",
                  "CgRuYW1lGAEgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEjkK",
                  "BHR5cGUYAiABKA4yKy50aWNrdHJhZGVyLmFsZ28uZG9tYWluLkRyYXdhYmxl",
                  "Lk9iamVjdFR5cGUSGAoQY3JlYXRlZF90aW1lX3JhdxgDIAEoEBJECg10YXJn",
                  "ZXRfd2luZG93GAQgASgOMi0udGlja3RyYWRlci5hbGdvLmRvbWFpbi5NZXRh",
                  "ZGF0YS5PdXRwdXRUYXJnZXQSFQoNaXNfYmFja2dyb3VuZBgKIAEoCBIRCglp",
                  "c19oaWRkZW4YCyABKAgSDwoHel9pbmRleBgMIAEoBRItCgd0b29sdGlwGA0g",
                  "ASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEhoKEnZpc2liaWxp",
                  "dHlfYml0bWFzaxgOIAEoDRJBCgpsaW5lX3Byb3BzGBQgASgLMi0udGlja3Ry",
                  "YWRlci5hbGdvLmRvbWFpbi5EcmF3YWJsZUxpbmVQcm9wc0luZm8SQwoLc2hh",
                  "cGVfcHJvcHMYFSABKAsyLi50aWNrdHJhZGVyLmFsZ28uZG9tYWluLkRyYXdh",
                  "YmxlU2hhcGVQcm9wc0luZm8SRQoMc3ltYm9sX3Byb3BzGBYgASgLMi8udGlj",
                  "a3RyYWRlci5hbGdvLmRvbWFpbi5EcmF3YWJsZVN5bWJvbFByb3BzSW5mbxJB",
                  "Cgp0ZXh0X3Byb3BzGBcgASgLMi0udGlja3RyYWRlci5hbGdvLmRvbWFpbi5E",
                  "cmF3YWJsZVRleHRQcm9wc0luZm8SRwoNY29udHJvbF9wcm9wcxgYIAEoCzIw",
                  "LnRpY2t0cmFkZXIuYWxnby5kb21haW4uRHJhd2FibGVDb250cm9sUHJvcHNJ",
                  "bmZvEkUKDGJpdG1hcF9wcm9wcxgZIAEoCzIvLnRpY2t0cmFkZXIuYWxnby5k",
                  "b21haW4uRHJhd2FibGVCaXRtYXBQcm9wc0luZm8SRwoNc3BlY2lhbF9wcm9w",
                  "cxgaIAEoCzIwLnRpY2t0cmFkZXIuYWxnby5kb21haW4uRHJhd2FibGVTcGVj",
                  "aWFsUHJvcHNJbmZvEkIKB2FuY2hvcnMYKCABKAsyMS50aWNrdHJhZGVyLmFs",
                  "Z28uZG9tYWluLkRyYXdhYmxlT2JqZWN0QW5jaG9yc0xpc3QSQAoGbGV2ZWxz",
                  "GCkgASgLMjAudGlja3RyYWRlci5hbGdvLmRvbWFpbi5EcmF3YWJsZU9iamVj",
                  "dExldmVsc0xpc3QilwEKFURyYXdhYmxlTGluZVByb3BzSW5mbxIwCgpjb2xv",
                  "cl9hcmdiGAEgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlVJbnQzMlZhbHVlEhEK",
                  "CXRoaWNrbmVzcxgCIAEoDRI5CgVzdHlsZRgDIAEoDjIqLnRpY2t0cmFkZXIu",
                  "YWxnby5kb21haW4uTWV0YWRhdGEuTGluZVN0eWxlIuQBChZEcmF3YWJsZVNo",
                  "YXBlUHJvcHNJbmZvEjcKEWJvcmRlcl9jb2xvcl9hcmdiGAEgASgLMhwuZ29v",
                  "Z2xlLnByb3RvYnVmLlVJbnQzMlZhbHVlEhgKEGJvcmRlcl90aGlja25lc3MY",
                  "AiABKA0SQAoMYm9yZGVyX3N0eWxlGAMgASgOMioudGlja3RyYWRlci5hbGdv",
                  "LmRvbWFpbi5NZXRhZGF0YS5MaW5lU3R5bGUSNQoPZmlsbF9jb2xvcl9hcmdi",
                  "GAUgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlVJbnQzMlZhbHVlItkBChdEcmF3",
                  "YWJsZVN5bWJvbFByb3BzSW5mbxIMCgRjb2RlGAEgASgNEgwKBHNpemUYAiAB",
                  "KA0SMAoKY29sb3JfYXJnYhgDIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5VSW50",
                  "MzJWYWx1ZRIxCgtmb250X2ZhbWlseRgEIAEoCzIcLmdvb2dsZS5wcm90b2J1",
                  "Zi5TdHJpbmdWYWx1ZRI9CgZhbmNob3IYBSABKA4yLS50aWNrdHJhZGVyLmFs",
                  "Z28uZG9tYWluLkRyYXdhYmxlLlN5bWJvbEFuY2hvciK+AQoVRHJhd2FibGVU",
                  "ZXh0UHJvcHNJbmZvEi0KB2NvbnRlbnQYASABKAsyHC5nb29nbGUucHJvdG9i",
                  "dWYuU3RyaW5nVmFsdWUSMAoKY29sb3JfYXJnYhgCIAEoCzIcLmdvb2dsZS5w",
                  "cm90b2J1Zi5VSW50MzJWYWx1ZRIxCgtmb250X2ZhbWlseRgDIAEoCzIcLmdv",
                  "b2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRIRCglmb250X3NpemUYBCABKA0i",
                  "OgoXRHJhd2FibGVBbmNob3JQcm9wc0luZm8SEAoIdGltZV9yYXcYASABKBAS",
                  "DQoFcHJpY2UYAiABKAEiXQoZRHJhd2FibGVPYmplY3RBbmNob3JzTGlzdBJA",
                  "CgdhbmNob3JzGAEgAygLMi8udGlja3RyYWRlci5hbGdvLmRvbWFpbi5EcmF3",
                  "YWJsZUFuY2hvclByb3BzSW5mbyJNChBMaW5lU3R5bGVXcmFwcGVyEjkKBXZh",
                  "bHVlGAEgASgOMioudGlja3RyYWRlci5hbGdvLmRvbWFpbi5NZXRhZGF0YS5M",
                  "aW5lU3R5bGUi5QIKFkRyYXdhYmxlTGV2ZWxQcm9wc0luZm8SDQoFdmFsdWUY",
                  "ASABKAESKgoEdGV4dBgCIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdW",
                  "YWx1ZRIwCgpjb2xvcl9hcmdiGAMgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlVJ",
                  "bnQzMlZhbHVlEjQKDmxpbmVfdGhpY2tuZXNzGAQgASgLMhwuZ29vZ2xlLnBy",
                  "b3RvYnVmLlVJbnQzMlZhbHVlEkQKEmxpbmVfc3R5bGVfd3JhcHBlchgFIAEo",
                  "CzIoLnRpY2t0cmFkZXIuYWxnby5kb21haW4uTGluZVN0eWxlV3JhcHBlchIx",
                  "Cgtmb250X2ZhbWlseRgGIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdW",
                  "YWx1ZRIvCglmb250X3NpemUYByABKAsyHC5nb29nbGUucHJvdG9idWYuVUlu",
                  "dDMyVmFsdWUi0gIKGERyYXdhYmxlT2JqZWN0TGV2ZWxzTGlzdBI+CgZsZXZl",
                  "bHMYASADKAsyLi50aWNrdHJhZGVyLmFsZ28uZG9tYWluLkRyYXdhYmxlTGV2",
                  "ZWxQcm9wc0luZm8SOAoSZGVmYXVsdF9jb2xvcl9hcmdiGAIgASgLMhwuZ29v",
                  "Z2xlLnByb3RvYnVmLlVJbnQzMlZhbHVlEh4KFmRlZmF1bHRfbGluZV90aGlj",
                  "a25lc3MYAyABKA0SRgoSZGVmYXVsdF9saW5lX3N0eWxlGAQgASgOMioudGlj",
                  "a3RyYWRlci5hbGdvLmRvbWFpbi5NZXRhZGF0YS5MaW5lU3R5bGUSOQoTZGVm",
                  "YXVsdF9mb250X2ZhbWlseRgFIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJp",
                  "bmdWYWx1ZRIZChFkZWZhdWx0X2ZvbnRfc2l6ZRgGIAEoDSLLAgoYRHJhd2Fi",
                  "bGVDb250cm9sUHJvcHNJbmZvEgkKAXgYASABKAUSCQoBeRgCIAEoBRIrCgV3",
                  "aWR0aBgDIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5VSW50MzJWYWx1ZRIsCgZo",
                  "ZWlnaHQYBCABKAsyHC5nb29nbGUucHJvdG9idWYuVUludDMyVmFsdWUSSwoN",
                  "emVyb19wb3NpdGlvbhgFIAEoDjI0LnRpY2t0cmFkZXIuYWxnby5kb21haW4u",
                  "RHJhd2FibGUuQ29udHJvbFplcm9Qb3NpdGlvbhJIChFjb250ZW50X2FsaWdu",
                  "bWVudBgGIAEoDjItLnRpY2t0cmFkZXIuYWxnby5kb21haW4uRHJhd2FibGUu",
                  "UG9zaXRpb25Nb2RlEhQKDHN3aXRjaF9zdGF0ZRgHIAEoCBIRCglyZWFkX29u",
                  "bHkYCCABKAgijQEKF0RyYXdhYmxlQml0bWFwUHJvcHNJbmZvEhAKCG9mZnNl",
                  "dF94GAEgASgFEhAKCG9mZnNldF95GAIgASgFEg0KBXdpZHRoGAMgASgNEg4K",
                  "BmhlaWdodBgEIAEoDRIvCglmaWxlX3BhdGgYBSABKAsyHC5nb29nbGUucHJv",
                  "dG9idWYuU3RyaW5nVmFsdWUiowMKGERyYXdhYmxlU3BlY2lhbFByb3BzSW5m",
                  "bxIrCgVhbmdsZRgBIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5Eb3VibGVWYWx1",
                  "ZRIrCgVzY2FsZRgCIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5Eb3VibGVWYWx1",
                  "ZRIvCglkZXZpYXRpb24YAyABKAsyHC5nb29nbGUucHJvdG9idWYuRG91Ymxl",
                  "VmFsdWUSPgoIcmF5X21vZGUYCiABKA4yLC50aWNrdHJhZGVyLmFsZ28uZG9t",
                  "YWluLkRyYXdhYmxlLkxpbmVSYXlNb2RlEgwKBGZpbGwYCyABKAgSHgoWZmli",
                  "b19hcmNzX2Z1bGxfZWxsaXBzZRgMIAEoCBJGCg5nYW5uX2RpcmVjdGlvbhgN",
                  "IAEoDjIuLnRpY2t0cmFkZXIuYWxnby5kb21haW4uRHJhd2FibGUuR2FubkRp",
                  "cmVjdGlvbhJGCg9hbmNob3JfcG9zaXRpb24YDiABKA4yLS50aWNrdHJhZGVy",
                  "LmFsZ28uZG9tYWluLkRyYXdhYmxlLlBvc2l0aW9uTW9kZSLJAQoYRHJhd2Fi",
                  "bGVDb2xsZWN0aW9uVXBkYXRlEj8KBmFjdGlvbhgBIAEoDjIvLnRpY2t0cmFk",
                  "ZXIuYWxnby5kb21haW4uQ29sbGVjdGlvblVwZGF0ZS5BY3Rpb24SLgoIb2Jq",
                  "X25hbWUYAiABKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUSPAoI",
                  "b2JqX2luZm8YAyABKAsyKi50aWNrdHJhZGVyLmFsZ28uZG9tYWluLkRyYXdh",
                  "YmxlT2JqZWN0SW5mb0IZqgIWVGlja1RyYWRlci5BbGdvLkRvbWFpbmIGcHJv",
                  "dG8z"));
            // Parses the bytes and resolves cross-file type references against the three
            // dependencies, which must cover every file the serialized descriptor depends on. The
            // root info has no file-level enums or extensions and lists fifteen message infos.
            // Each is paired by position with the messages in the descriptor, so their order must
            // match the schema. Drawable binds no properties but binds six nested enum types. Each
            // other message gives property names, matched by position to its fields. For example,
            // DrawableAnchorPropsInfo binds "TimeRaw" to its first field and "Price" to its
            // second, so renaming a C# property breaks the binding.
            descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
                new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, global::ZalraVo.Algo.Domain.CommonReflection.Descriptor, global::ZalraVo.Algo.Domain.RuntimePackageReflection.Descriptor, },
                new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
                    new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.Drawable), global::ZalraVo.Algo.Domain.Drawable.Parser, null, null, new[]{ typeof(global::ZalraVo.Algo.Domain.Drawable.Types.ObjectType), typeof(global::ZalraVo.Algo.Domain.Drawable.Types.SymbolAnchor), typeof(global::ZalraVo.Algo.Domain.Drawable.Types.ControlZeroPosition), typeof(global::ZalraVo.Algo.Domain.Drawable.Types.PositionMode), typeof(global::ZalraVo.Algo.Domain.Drawable.Types.GannDirection), typeof(global::ZalraVo.Algo.Domain.Drawable.Types.LineRayMode) }, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.DrawableObjectInfo), global::ZalraVo.Algo.Domain.DrawableObjectInfo.Parser, new[]{ "Name", "Type", "CreatedTimeRaw", "TargetWindow", "IsBackground", "IsHidden", "ZIndex", "Tooltip", "VisibilityBitmask", "LineProps", "ShapeProps", "SymbolProps", "TextProps", "ControlProps", "BitmapProps", "SpecialProps", "Anchors", "Levels" }, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.DrawableLinePropsInfo), global::ZalraVo.Algo.Domain.DrawableLinePropsInfo.Parser, new[]{ "ColorArgb", "Thickness", "Style" }, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.DrawableShapePropsInfo), global::ZalraVo.Algo.Domain.DrawableShapePropsInfo.Parser, new[]{ "BorderColorArgb", "BorderThickness", "BorderStyle", "FillColorArgb" }, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.DrawableSymbolPropsInfo), global::ZalraVo.Algo.Domain.DrawableSymbolPropsInfo.Parser, new[]{ "Code", "Size", "ColorArgb", "FontFamily", "Anchor" }, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.DrawableTextPropsInfo), global::ZalraVo.Algo.Domain.DrawableTextPropsInfo.Parser, new[]{ "Content", "ColorArgb", "FontFamily", "FontSize" }, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.DrawableAnchorPropsInfo), global::ZalraVo.Algo.Domain.DrawableAnchorPropsInfo.Parser, new[]{ "TimeRaw", "Price" }, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.DrawableObjectAnchorsList), global::ZalraVo.Algo.Domain.DrawableObjectAnchorsList.Parser, new[]{ "Anchors" }, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.LineStyleWrapper), global::ZalraVo.Algo.Domain.LineStyleWrapper.Parser, new[]{ "Value" }, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.DrawableLevelPropsInfo), global::ZalraVo.Algo.Domain.DrawableLevelPropsInfo.Parser, new[]{ "Value", "Text", "ColorArgb", "LineThickness", "LineStyleWrapper", "FontFamily", "FontSize" }, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.DrawableObjectLevelsList), global::ZalraVo.Algo.Domain.DrawableObjectLevelsList.Parser, new[]{ "Levels", "DefaultColorArgb", "DefaultLineThickness", "DefaultLineStyle", "DefaultFontFamily", "DefaultFontSize" }, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.DrawableControlPropsInfo), global::ZalraVo.Algo.Domain.DrawableControlPropsInfo.Parser, new[]{ "X", "Y", "Width", "Height", "ZeroPosition", "ContentAlignment", "SwitchState", "ReadOnly" }, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.DrawableBitmapPropsInfo), global::ZalraVo.Algo.Domain.DrawableBitmapPropsInfo.Parser, new[]{ "OffsetX", "OffsetY", "Width", "Height", "FilePath" }, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.DrawableSpecialPropsInfo), global::ZalraVo.Algo.Domain.DrawableSpecialPropsInfo.Parser, new[]{ "Angle", "Scale", "Deviation", "RayMode", "Fill", "FiboArcsFullEllipse", "GannDirection", "AnchorPosition" }, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.DrawableCollectionUpdate), global::ZalraVo.Algo.Domain.DrawableCollectionUpdate.Parser, new[]{ "Action", "ObjName", "ObjInfo" }, null, null, null)
                }));
        }
    }
}
