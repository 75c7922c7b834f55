/*
 * Converts objects to and from XML text with XmlSerializer. The overload that takes a type name
 * first resolves the type by its simple name through FindType, and it returns null without parsing
 * when no type matches.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

public class Serialization
{
	
	public static object FromString(string typeName, string s)
	{
		Type t = FindType(typeName);
		if (t != null)
		{
			
			return FromString(t, s);
		}
		return null;
	}	
	
	public static object FromString(Type type, string s)
	{
		XmlSerializer serializer = new XmlSerializer(type);
		XmlReaderSettings settings = new XmlReaderSettings();
		// Input that contains a DTD is rejected, and no external resources are resolved while
		// reading.
		settings.DtdProcessing = DtdProcessing.Prohibit;
		settings.XmlResolver = null;
		return serializer.Deserialize(XmlReader.Create(new StringReader(s), settings));
	}
	
	public static string ToString(object o)
	{
		// o must not be null, because its runtime type is read before anything is written.
		XmlSerializer serializer = new XmlSerializer(o.GetType());
		StringWriter w = new StringWriter();
		serializer.Serialize(w, o);
		w.Flush();
		return w.ToString();
	}
	
	public static Type FindType(string name)
	{
		// Gross brute force search here.  To make this 
		// more robust, use some kind of app-specific search
		Type[] types = typeof(NetworkManager).Assembly.GetTypes();
		foreach(Type t in types)
			if (t.Name == name)
				return t;
		
		// Falls back to the core library that holds int, so names like Int32 or String also
		// resolve. The first type whose simple name matches wins, and namespaces are ignored.
		types = typeof(int).Assembly.GetTypes();
		foreach(Type t in types)
			if (t.Name == name)
				return t;
		
		return null;
	}
}
