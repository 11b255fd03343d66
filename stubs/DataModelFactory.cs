// Stands in for the HCS framework: the data-model factory that reads tree data files.
//
// A file's root element names, in its Using attribute, the namespaces where its class names are looked up.
// <Node Name="..."> becomes a ConsistentNode of its children. <Element Class="..." TypeArguments="..."> is
// created by its class's [DataModelFactoryConstructor] constructor, whose arguments are child elements named as
// its parameters: numbers, booleans and strings as text, an object value with its Type attribute, a range as
// <Item> elements with their Type attribute, a location with Slot, Region and Start attributes, and a pack or
// tidy method as Class.Method.

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml;
using torneTec.HostCoreServer.HWSystem;

namespace torneTec.HostCoreServer
{
    /// <summary>
    /// Reads tree data files into data model elements.
    /// </summary>
    public interface IDataModelFactory
    {
        /// <summary>
        /// Reads a tree data file and gives its top-level elements.
        /// </summary>
        IConsistentElement[] LoadDataModel(string fileName);
    }

    /// <summary>
    /// Marks the constructor that the data-model factory calls.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor)]
    public sealed class DataModelFactoryConstructorAttribute : Attribute
    {
    }

    /// <summary>
    /// Thrown when a tree data file can't be read or understood.
    /// </summary>
    public class DataModelFactoryException : Exception
    {
        /// <summary>
        /// Creates the exception.
        /// </summary>
        public DataModelFactoryException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Reads tree data files in XML.
    /// </summary>
    public class DataModelFactory : IDataModelFactory
    {
        /// <summary>
        /// Reads a tree data file and gives its top-level elements.
        /// </summary>
        public IConsistentElement[] LoadDataModel(string fileName)
        {
            try
            {
                XmlDocument document = new XmlDocument();
                document.Load(fileName);
                string[] usings = document.DocumentElement.GetAttribute("Using").Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                return DataModelFactory.CreateElements(document.DocumentElement, usings);
            }
            catch (Exception exception)
            {
                throw new DataModelFactoryException("The tree data file " + fileName + " can't be read: " + exception.Message, exception);
            }
        }

        private static IConsistentElement[] CreateElements(XmlElement parent, string[] usings)
        {
            List<IConsistentElement> elements = new List<IConsistentElement>();
            foreach (XmlNode child in parent.ChildNodes)
            {
                XmlElement element = child as XmlElement;
                if (element != null)
                {
                    elements.Add(DataModelFactory.CreateElement(element, usings));
                }
            }
            return elements.ToArray();
        }

        private static IConsistentElement CreateElement(XmlElement element, string[] usings)
        {
            if (element.Name == "Node")
            {
                ConsistentNode node = new ConsistentNode(element.GetAttribute("Name"));
                foreach (IConsistentElement child in DataModelFactory.CreateElements(element, usings))
                {
                    node.Add(child);
                }
                return node;
            }
            if (element.Name != "Element")
            {
                throw new FormatException("<" + element.Name + "> is no data model element.");
            }

            Type type = DataModelFactory.FindType(element.GetAttribute("Class"), element.GetAttribute("TypeArguments"), usings);
            foreach (ConstructorInfo constructor in type.GetConstructors())
            {
                if (constructor.IsDefined(typeof(DataModelFactoryConstructorAttribute), false))
                {
                    ParameterInfo[] parameters = constructor.GetParameters();
                    object[] arguments = new object[parameters.Length];
                    for (int i = 0; i < parameters.Length; i++)
                    {
                        XmlElement argument = element[parameters[i].Name];
                        if (argument == null)
                        {
                            throw new FormatException(type.Name + " lacks its argument " + parameters[i].Name + ".");
                        }
                        arguments[i] = DataModelFactory.ConvertArgument(argument, parameters[i].ParameterType, usings);
                    }
                    return (IConsistentElement)constructor.Invoke(arguments);
                }
            }
            throw new FormatException(type.Name + " has no data model factory constructor.");
        }

        private static object ConvertArgument(XmlElement argument, Type type, string[] usings)
        {
            if (type == typeof(RapidProMemoryBlockLocation))
            {
                return new RapidProMemoryBlockLocation(
                    uint.Parse(argument.GetAttribute("Slot"), CultureInfo.InvariantCulture),
                    uint.Parse(argument.GetAttribute("Region"), CultureInfo.InvariantCulture),
                    uint.Parse(argument.GetAttribute("Start"), CultureInfo.InvariantCulture));
            }
            if (typeof(Delegate).IsAssignableFrom(type))
            {
                string method = argument.InnerText.Trim();
                int dot = method.LastIndexOf('.');
                return Delegate.CreateDelegate(type, DataModelFactory.FindType(method.Substring(0, dot), usings), method.Substring(dot + 1));
            }
            if (type == typeof(IRange))
            {
                if (!argument.HasAttribute("Type"))
                {
                    return null;
                }
                Type itemType = DataModelFactory.FindType(argument.GetAttribute("Type"), usings);
                XmlNodeList items = argument.GetElementsByTagName("Item");
                Array list = Array.CreateInstance(itemType, items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    list.SetValue(Convert.ChangeType(items[i].InnerText, itemType, CultureInfo.InvariantCulture), i);
                }
                return Activator.CreateInstance(typeof(ItemRange<>).MakeGenericType(itemType), new object[] { list });
            }
            if (type == typeof(object))
            {
                type = DataModelFactory.FindType(argument.GetAttribute("Type"), usings);
            }
            return Convert.ChangeType(argument.InnerText, type, CultureInfo.InvariantCulture);
        }

        private static Type FindType(string name, string typeArguments, string[] usings)
        {
            string[] arguments = typeArguments.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (arguments.Length == 0)
            {
                return DataModelFactory.FindType(name, usings);
            }

            Type[] types = new Type[arguments.Length];
            for (int i = 0; i < arguments.Length; i++)
            {
                types[i] = DataModelFactory.FindType(arguments[i].Trim(), usings);
            }
            return DataModelFactory.FindType(name + "`" + arguments.Length.ToString(CultureInfo.InvariantCulture), usings).MakeGenericType(types);
        }

        private static Type FindType(string name, string[] usings)
        {
            List<string> fullNames = new List<string>();
            fullNames.Add(name);
            foreach (string space in usings)
            {
                fullNames.Add(space + "." + name);
            }
            foreach (string fullName in fullNames)
            {
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type type = assembly.GetType(fullName);
                    if (type != null)
                    {
                        return type;
                    }
                }
            }
            throw new TypeLoadException("The class " + name + " is unknown.");
        }
    }
}
