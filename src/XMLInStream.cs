/*
 * Reads typed values from XML text through a cursor element. The text may hold several top-level
 * elements after its prolog. Every lookup takes the first element of that name anywhere below the
 * cursor. Start moves the cursor into an element, End moves it back, and List hands each matching
 * element to a callback through a fresh stream. Methods return this so that reads can be chained.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using UnityEngine;

public class XMLInStream
{
	//-------------------------------------------------------------------------
	//  Attributes
	//-------------------------------------------------------------------------

	private XElement			_node;
	private Stack<XElement>		_previous = new Stack<XElement>();

	//-------------------------------------------------------------------------
	//  Constructors
	//-------------------------------------------------------------------------

	public XMLInStream(string text)
	{
		// Read as a fragment so that the top-level elements can be gathered under one root.
		XmlReaderSettings settings = new XmlReaderSettings();
		settings.ConformanceLevel = ConformanceLevel.Fragment;
		_node = new XElement("root");
		using (XmlReader reader = XmlReader.Create(new StringReader(text), settings))
		{
			while (!reader.EOF)
			{
				if (reader.NodeType == XmlNodeType.Element)
					_node.Add(XNode.ReadFrom(reader));
				else
					reader.Read();
			}
		}
	}

	private XMLInStream(XElement node)
	{
		_node = node;
	}

	//-------------------------------------------------------------------------
	//  Public Methods
	//-------------------------------------------------------------------------

	public XMLInStream Content(string tag, out string value)
	{
		value = Find(tag).Value;
		return this;
	}

	public XMLInStream Content(string tag, out int value)
	{
		value = int.Parse(Find(tag).Value, CultureInfo.InvariantCulture);
		return this;
	}

	public XMLInStream Content(string tag, out float value)
	{
		value = float.Parse(Find(tag).Value, CultureInfo.InvariantCulture);
		return this;
	}

	public XMLInStream Content(string tag, out bool value)
	{
		value = bool.Parse(Find(tag).Value);
		return this;
	}

	public XMLInStream Content(string tag, out Vector3 value)
	{
		XElement element = Find(tag);
		value = new Vector3(Attribute(element, "x"), Attribute(element, "y"), Attribute(element, "z"));
		return this;
	}

	public XMLInStream ContentOptional(string tag, ref float value)
	{
		if (_node.Descendants(tag).Any())
			Content(tag, out value);
		return this;
	}

	public XMLInStream Start(string tag)
	{
		_previous.Push(_node);
		_node = Find(tag);
		return this;
	}

	public XMLInStream End()
	{
		_node = _previous.Pop();
		return this;
	}

	public XMLInStream List(string tag, Action<XMLInStream> callback)
	{
		foreach (XElement element in _node.Descendants(tag))
			callback(new XMLInStream(element));
		return this;
	}

	//-------------------------------------------------------------------------
	//  Private Methods
	//-------------------------------------------------------------------------

	private XElement Find(string tag)
	{
		XElement element = _node.Descendants(tag).FirstOrDefault();
		if (element == null)
			throw new KeyNotFoundException("XML element not found: " + tag);
		return element;
	}

	private static float Attribute(XElement element, string name)
	{
		return float.Parse(element.Attribute(name).Value, CultureInfo.InvariantCulture);
	}
}
