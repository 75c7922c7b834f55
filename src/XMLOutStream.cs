/*
 * Builds XML text through a cursor element. Start opens a child element and moves into it, End
 * moves back out, and Content adds a value element. Several top-level elements may follow the
 * prolog. Methods return this so that writes can be chained.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using UnityEngine;

public class XMLOutStream
{
	//-------------------------------------------------------------------------
	//  Attributes
	//-------------------------------------------------------------------------

	private XElement			_root = new XElement("root");
	private XElement			_node;
	private string				_prolog;

	//-------------------------------------------------------------------------
	//  Constructors
	//-------------------------------------------------------------------------

	public XMLOutStream()
	{
		_node = _root;
	}

	//-------------------------------------------------------------------------
	//  Public Methods
	//-------------------------------------------------------------------------

	public XMLOutStream Prolog(string encoding)
	{
		_prolog = "<?xml version=\"1.0\" encoding=\"" + encoding + "\"?>";
		return this;
	}

	public XMLOutStream Start(string tag)
	{
		XElement element = new XElement(tag);
		_node.Add(element);
		_node = element;
		return this;
	}

	public XMLOutStream End()
	{
		_node = _node.Parent;
		return this;
	}

	public XMLOutStream Content(string tag, string value)
	{
		_node.Add(new XElement(tag, value));
		return this;
	}

	public XMLOutStream Content(string tag, int value)
	{
		return Content(tag, value.ToString(CultureInfo.InvariantCulture));
	}

	public XMLOutStream Content(string tag, float value)
	{
		return Content(tag, value.ToString(CultureInfo.InvariantCulture));
	}

	public XMLOutStream Content(string tag, Vector3 value)
	{
		_node.Add(new XElement(tag,
			new XAttribute("x", value.x.ToString(CultureInfo.InvariantCulture)),
			new XAttribute("y", value.y.ToString(CultureInfo.InvariantCulture)),
			new XAttribute("z", value.z.ToString(CultureInfo.InvariantCulture))));
		return this;
	}

	public string Serialize(bool indent)
	{
		// XElement indents with two spaces unless formatting is disabled.
		SaveOptions options = indent ? SaveOptions.None : SaveOptions.DisableFormatting;
		List<string> parts = new List<string>();
		if (_prolog != null)
			parts.Add(_prolog);
		foreach (XElement element in _root.Elements())
			parts.Add(element.ToString(options));
		return string.Join(indent ? Environment.NewLine : "", parts);
	}
}
