/*
 * A symbol sits at one time and value point and is drawn by code from the named font family.
 */
using System;

namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

public interface ISymbolParameters : IParameters
{
    DateTime Time { get; set; }
		
    double Value { get; set; }
    int SymbolCode { get; set; }
    string FontFamilyName { get; set; }
}
