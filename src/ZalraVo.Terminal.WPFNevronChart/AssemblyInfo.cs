using System;
using System.Runtime.Versioning;


[assembly: TargetFrameworkAttribute(".NETCoreApp,Version=v6.0")]
