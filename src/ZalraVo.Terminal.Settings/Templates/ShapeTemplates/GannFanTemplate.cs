/*
 * Gann fan settings: all stored members come from GannLineTemplate, and only the contract name and
 * ObjectType differ.
 */
using System.Runtime.Serialization;

namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates
{
    [DataContract(Name ="GannFan")]
    public class GannFanTemplate : GannLineTemplate
    {
        public override string ObjectType => "Gann Fan";
    }
}
