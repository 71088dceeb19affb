/*
 * Turns an XML element's name and value attributes into a Var that holds both strings.
 */
using System;
using System.Xml;

namespace cubson.Generator.ActionForm
{
    class Var
    {
        public String Name;
        public String Value;

        public Var(String name, String value)
        {
            Name = name;
            Value = value;
        }

        /// <summary>
        /// Takes the last name and the last value attribute found on the node and skips any others.
        /// If either one is missing, the result is null rather than a Var with a null field.
        /// </summary>
        public static Var parseVar(System.Xml.XmlNode node)
        {
            String name = null, value = null;

            for (int i = 0; i < node.Attributes.Count; i++)
            {
                if (node.Attributes.Item(i).Name == "name")
                {
                    name = node.Attributes.Item(i).Value;
                }
                else if (node.Attributes.Item(i).Name == "value")
                {
                    value = node.Attributes.Item(i).Value;
                }
            }

            if(name!=null && value!=null)
            {
                return new Var(name,value);
            }
            return null;
        }
    }
}
