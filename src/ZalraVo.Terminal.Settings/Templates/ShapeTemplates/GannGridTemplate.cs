/*
 * Gann grid settings: all stored members come from GannLineTemplate, and only the contract name
 * and ObjectType differ.
 */
using System.Runtime.Serialization;

namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates
{
    [DataContract(Name ="GannGrid")]
    public class GannGridTemplate : GannLineTemplate
    {
        public override string ObjectType => "Gann Grid";
    }
}
