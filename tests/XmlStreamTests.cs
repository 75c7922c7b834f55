/*
 * Writes a small level document with XMLOutStream, both indented and not, then reads it back with
 * XMLInStream. The test checks the prolog, vectors written as attributes, nested Start and End
 * scopes, lists and optional fields.
 */
using System;
using System.Collections.Generic;
using Xunit;
using UnityEngine;

public class XmlStreamTests
{
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void WrittenLevelReadsBack(bool indent)
	{
		XMLOutStream output = new XMLOutStream();
		output.Prolog("utf-8").Start("Tiles");
		output.Start("Tile").Content("Type", "wall").Content("pos", new Vector3(0, 0, 0)).End();
		output.Start("Tile").Content("Type", "wall").Content("pos", new Vector3(2, 0, 14)).End();
		output.End().Start("LevelElements").Start("Elem")
			.Content("pos", new Vector3(2, 0.5f, 11)).Content("LaserOff", 3.5f)
			.Start("Speed").Content("Value", 2.5f).End().Start("Path");
		output.Start("Waypoint").Content("Pos", new Vector3(6, 0.5f, 11)).End();
		output.Start("Waypoint").Content("Pos", new Vector3(6, 0.5f, 3)).End();
		// The three End calls close Path, Elem and LevelElements, in that order.
		string text = output.End().End().End().Serialize(indent);

		Assert.StartsWith("<?xml version=\"1.0\" encoding=\"utf-8\"?>", text);
		// A Vector3 is written as x, y and z attributes on an empty element.
		Assert.Contains("<pos x=\"2\" y=\"0.5\" z=\"11\" />", text);
		// Only the indented form puts each Tile on its own line, two spaces in.
		Assert.Equal(indent, text.Contains("\n  <Tile>"));

		XMLInStream input = new XMLInStream(text);
		List<string> tiles = new List<string>();
		input.List("Tile", delegate(XMLInStream tile)
		{
			string type;
			Vector3 pos;
			tile.Content("Type", out type).Content("pos", out pos);
			// Each entry joins the type with z, giving wall0 and wall14.
			tiles.Add(type + pos.z);
		});
		Assert.Equal(new[] { "wall0", "wall14" }, tiles);

		int count = 0;
		input.Start("LevelElements").List("Elem", delegate(XMLInStream elem)
		{
			Vector3 pos;
			float speed;
			float off = -1f;
			float missing = -1f;
			elem.Content("pos", out pos);
			elem.Start("Speed").Content("Value", out speed).End();
			// ContentOptional leaves the ref value as it was when the tag is absent, so missing
			// stays -1.
			elem.ContentOptional("LaserOff", ref off).ContentOptional("Delay", ref missing);
			List<float> waypointZ = new List<float>();
			elem.Start("Path").List("Waypoint", delegate(XMLInStream waypoint)
			{
				Vector3 p;
				waypoint.Content("Pos", out p);
				waypointZ.Add(p.z);
			}).End();

			Assert.Equal(new Vector3(2, 0.5f, 11), pos);
			Assert.Equal(2.5f, speed);
			Assert.Equal(3.5f, off);
			Assert.Equal(-1f, missing);
			// The waypoints come back in the order they were written.
			Assert.Equal(new List<float> { 11, 3 }, waypointZ);
			count++;
		});
		Assert.Equal(1, count);
	}

	[Fact]
	public void MissingContentThrowsNamingTag()
	{
		XMLInStream input = new XMLInStream("<Config><UseNetwork>true</UseNetwork></Config>");
		bool useNetwork;
		input.Content("UseNetwork", out useNetwork);
		Assert.True(useNetwork);
		// A required Content on an absent tag throws, and the message names the tag.
		Exception e = Assert.ThrowsAny<Exception>(() => input.Content("ServerAddress", out string address));
		Assert.Contains("ServerAddress", e.Message);
	}
}
