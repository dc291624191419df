using System;
using System.Linq;
using System.Runtime.Serialization;
using ZalraVo.Terminal.Common.Xml;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

namespace ZalraVo.Terminal.Settings.Configs
{
    /// <summary>
    /// At most one saved template per shape type, the one a new shape of that type starts from;
    /// kept in DefaultShapes.xml only.
    /// </summary>
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class DefaultShapesConfig : BaseConfig
    {
        private BaseShapeTemplates _defaultShapes = new BaseShapeTemplates();

        /// <summary>
        /// Null when no default was saved for this type.
        /// </summary>
        public BaseShapeTemplate GetDefaultShapeByType(Type shapeType) =>
            _defaultShapes.FirstOrDefault(s => s.GetType() == shapeType);

        /// <summary>
        /// Replaces the saved default of the same type, or adds it.
        /// </summary>
        public void UpdateDefaultShape(BaseShapeTemplate shapeTemplate)
        {
            var shapes = _defaultShapes.Where(s => s.GetType() != shapeTemplate.GetType()).ToList();
            shapes.Add(shapeTemplate);
            _defaultShapes = new BaseShapeTemplates(shapes);
        }

        /// <summary>
        /// A file that cannot be read is logged and leaves the current defaults.
        /// </summary>
        public void LoadDefaultShapes(string file)
        {
            try
            {
                _defaultShapes = DataContractXmlSerializer<BaseShapeTemplates>.Deserialize(file) ?? _defaultShapes;
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Debug(LogSource.Config, ex.ToString());
            }
        }

        public void SaveDefaultShapes(string file)
        {
            try
            {
                DataContractXmlSerializer<BaseShapeTemplates>.Serialize(_defaultShapes, file);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Debug(LogSource.Config, ex.ToString());
            }
        }

        internal override void LoadDefaults()
        {
            _defaultShapes ??= new BaseShapeTemplates();
        }
    }
}
