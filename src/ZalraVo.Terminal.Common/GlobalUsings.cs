// The Reports and Requests files were written against implicit usings and a global
// System.Runtime.Serialization using; these stand for them.
global using System;
global using System.Collections.Generic;
global using System.Runtime.Serialization;
global using System.Text;
