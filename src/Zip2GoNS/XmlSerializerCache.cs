/*
 * Hands out one XmlSerializer per Type, building it once from a reflection-imported type mapping
 * and keeping it in a static dictionary so later requests for the same type skip the import and
 * construction.
 */
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
using System.Xml.Schema;
using System.CodeDom.Compiler;

namespace Zip2GoNS
{
    public class XmlSerializerCache
    {
        private static readonly Dictionary<Type, XmlSerializer> _xmlSerializerCache = new Dictionary<Type, XmlSerializer>();

        public static XmlSerializer CreateDefaultXmlSerializer(Type type)
        {
            if (_xmlSerializerCache.TryGetValue(type, out XmlSerializer serializer))
            {
                return serializer;
            }

            XmlReflectionImporter importer = new XmlReflectionImporter();
            // Null overrides and a null default namespace leave the mapping to follow only the
            // type's own XML attributes.
            XmlTypeMapping typeMapping = importer.ImportTypeMapping(type, null, null);
            serializer = new XmlSerializer(typeMapping);
            return _xmlSerializerCache[type] = serializer;
        }
    }
}
