// Replacement for the viewer library's file reader (stand-in): reads a review document written by BswxWriter.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using AC.Applications.StruWalker.Controls.Welding;
using AC.Shared.Geometry.SolidModel;
using AC.Shared.Utility;

namespace AC.Applications.StruWalker.Controls
{
    /// <summary>
    /// Reads a .bswx file back into a document: settings, attribute definitions, entities (with typed
    /// attribute values, body attributes and solids) and assemblies.
    /// </summary>
    internal static class BswxReader
    {
        internal static StruWalkerDocument Read(string fileName)
        {
            XElement root = XDocument.Load(fileName).Root;
            if (root == null || root.Name != "BswxDocument")
                throw new InvalidDataException("'" + fileName + "' is not a review document.");
            var document = new StruWalkerDocument(byte.Parse((string)root.Attribute("FileVersion"), CultureInfo.InvariantCulture));
            document.Units = (string)root.Attribute("Units") == "Inches" ? UnitsOfMeasurement.Inches : UnitsOfMeasurement.Millimeters;
            document.ModelID = (string)root.Attribute("ModelID");
            document.AmbientColor = BswxFormat.ParseColour((string)root.Attribute("AmbientColor"));
            document.GridColor = BswxFormat.ParseColour((string)root.Attribute("GridColor"));
            document.DisplayGrid = (bool?)root.Attribute("DisplayGrid") ?? false;
            foreach (XElement model in root.Elements("Model"))
                document.AddModel(ReadModel(model));
            return document;
        }

        private static StruWalkerModel ReadModel(XElement element)
        {
            var model = new StruWalkerModel((StruWalkerModel.ModelSource)Enum.Parse(typeof(StruWalkerModel.ModelSource), (string)element.Attribute("Source") ?? "Tekla"));
            model.Name = (string)element.Attribute("Name");
            model.Identifier = (string)element.Attribute("Identifier");
            model.WeldStandard = (string)element.Attribute("WeldStandard") == "AISC" ? Weld.WeldStandard.AISC : Weld.WeldStandard.Tekla;
            model.ModelTransform = BswxFormat.ParseMatrix((string)element.Attribute("Transform"));

            var definitions = new List<AttributeDefinition>();
            foreach (XElement definition in Items(element, "AttributeDefinitions"))
            {
                string key = (string)definition.Attribute("Key");
                string name = (string)definition.Attribute("Name");
                AttributeDefinition added = model.AddDefinition(key ?? name, name, BswxFormat.TypeFromName((string)definition.Attribute("Type")),
                    (bool?)definition.Attribute("User") ?? false);
                if (key == null)
                    added.Key = null;
                definitions.Add(added);
            }

            var entities = new List<Entity>();
            foreach (XElement item in Items(element, "Entities"))
            {
                Body body = null;
                XElement bodyElement = item.Element("Body");
                if (bodyElement != null)
                {
                    body = new Body(model, null, false);
                    ReadAttributes(bodyElement, body.AttributeValues.Values, definitions);
                    XElement solid = bodyElement.Element("Solid");
                    if (solid != null)
                        body.SourceSolid = ReadSolid(solid);
                }
                var entity = new Entity(model, body, BswxFormat.ParseMatrix((string)item.Attribute("Transform")),
                    BswxFormat.ParseColour((string)item.Attribute("Color")));
                entity.SetInstanceID((string)item.Attribute("InstanceID"));
                ReadAttributes(item, entity.Attributes, definitions);
                model.AddEntity(entity);
                entities.Add(entity);
            }
            foreach (XElement item in Items(element, "Entities").Where(e => e.Attribute("ParentEntity") != null))
                entities[(int)item.Attribute("Index")].ParentEntity = entities[(int)item.Attribute("ParentEntity")];

            var assemblies = new List<Assembly>();
            foreach (XElement item in Items(element, "Assemblies"))
            {
                var assembly = new Assembly(model) { InstanceID = (string)item.Attribute("InstanceID") };
                ReadAttributes(item, assembly.Attributes, definitions);
                foreach (int index in Indices((string)item.Element("Entities")))
                    assembly.AddEntity(entities[index]);
                model.AddAssembly(assembly);
                assemblies.Add(assembly);
            }
            foreach (XElement item in Items(element, "Assemblies").Where(e => e.Attribute("ParentAssembly") != null))
                assemblies[(int)item.Attribute("Index")].ParentAssembly = assemblies[(int)item.Attribute("ParentAssembly")];
            return model;
        }

        private static IEnumerable<XElement> Items(XElement model, string listName)
        {
            XElement list = model.Element(listName);
            return list == null ? Enumerable.Empty<XElement>() : list.Elements();
        }

        private static void ReadAttributes(XElement element, Dictionary<AttributeDefinition, object> values, List<AttributeDefinition> definitions)
        {
            foreach (XElement attribute in element.Elements("Attribute"))
                values[definitions[(int)attribute.Attribute("Def")]] = BswxFormat.Parse((string)attribute.Attribute("Type"), attribute.Value);
        }

        private static CompressedBrepSolid ReadSolid(XElement element)
        {
            var solid = new CompressedBrepSolid();
            foreach (XElement vertex in element.Element("Vertices").Elements("Vertex"))
                solid.AddPosition(BswxFormat.ParsePoint(vertex.Value));
            foreach (XElement lump in element.Elements("Lump"))
            {
                solid.StartLump();
                foreach (XElement shell in lump.Elements("Shell"))
                {
                    solid.StartShell();
                    foreach (XElement face in shell.Elements("Face"))
                    {
                        solid.AddFace(BswxFormat.ParsePoint((string)face.Attribute("Normal")), (double)face.Attribute("Distance"),
                            face.Elements("Loop").Select(loop => Indices(loop.Value)).ToList());
                    }
                }
            }
            return solid;
        }

        private static int[] Indices(string text)
        {
            return (text ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(t => int.Parse(t, CultureInfo.InvariantCulture)).ToArray();
        }
    }
}
