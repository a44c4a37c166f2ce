// Stand-in for the Tekla Structures Open API plug-in framework: the plug-in base class and its attributes.
using System;
using System.Collections.Generic;

namespace Tekla.Structures.Plugins
{
    public abstract class PluginBase
    {
        public enum InputObjectDependency
        {
            INDEPENDENT,
            DEPENDENT,
            NOT_DEPENDENT
        }

        /// <summary>
        /// One picked input of the plug-in.
        /// </summary>
        public class InputDefinition
        {
        }

        public abstract List<InputDefinition> DefineInput();

        public abstract bool Run(List<InputDefinition> Input);
    }

    /// <summary>
    /// The name under which the plug-in is listed and started.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class PluginAttribute : Attribute
    {
        public PluginAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>
    /// The full name of the dialog class of the plug-in.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class PluginUserInterfaceAttribute : Attribute
    {
        public PluginUserInterfaceAttribute(string description)
        {
            Description = description;
        }

        public string Description { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class InputObjectDependencyAttribute : Attribute
    {
        public InputObjectDependencyAttribute(PluginBase.InputObjectDependency type)
        {
        }
    }

    /// <summary>
    /// Binds a field of the plug-in's data class to the dialog attribute of that name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class StructuresFieldAttribute : Attribute
    {
        public StructuresFieldAttribute(string attributeName)
        {
            AttributeName = attributeName;
        }

        public string AttributeName { get; private set; }
    }

    /// <summary>
    /// Receives the program's events.
    /// </summary>
    public class EventHandler
    {
    }
}
