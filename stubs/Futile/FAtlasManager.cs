// Stand-in for Futile's atlas manager (see Futile.cs). The art is missing: each atlas, image and
// font is a plain text file under Resources/ that gives the elements' sizes in points.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

public class FAtlasElement
{
	public string name;
	public float width;
	public float height;
}

public class FFont
{
	public string name;
	public float charWidth;
	public float lineHeight;
}

public class FAtlasManager
{
	private readonly Dictionary<string, FAtlasElement> _elements = new Dictionary<string, FAtlasElement>();
	private readonly Dictionary<string, FFont> _fonts = new Dictionary<string, FFont>();

	private static string[] ReadResource(string path)
	{
		return File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt"));
	}

	private static float[] Numbers(string line)
	{
		return line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray();
	}

	/// <summary>
	/// Each line of an atlas file: an element's name, width and height.
	/// </summary>
	public void LoadAtlas(string atlasPath)
	{
		foreach (string line in ReadResource(atlasPath).Where(l => l.Trim().Length > 0))
		{
			string[] p = line.Split(' ', 2);
			float[] size = Numbers(p[1]);
			_elements[p[0]] = new FAtlasElement { name = p[0], width = size[0], height = size[1] };
		}
	}

	/// <summary>
	/// An image file holds its width and height; the element is named by its path.
	/// </summary>
	public void LoadImage(string imagePath)
	{
		float[] size = Numbers(ReadResource(imagePath)[0]);
		_elements[imagePath] = new FAtlasElement { name = imagePath, width = size[0], height = size[1] };
	}

	/// <summary>
	/// A font file holds the width of a letter and the height of a line.
	/// </summary>
	public void LoadFont(string name, string elementName, string configPath, float offsetX, float offsetY)
	{
		GetElementWithName(elementName);
		float[] size = Numbers(ReadResource(configPath)[0]);
		_fonts[name] = new FFont { name = name, charWidth = size[0], lineHeight = size[1] };
	}

	public FAtlasElement GetElementWithName(string elementName)
	{
		if (!_elements.TryGetValue(elementName, out FAtlasElement element))
		{
			throw new Exception("Couldn't find element named '" + elementName + "'");
		}
		return element;
	}

	public FFont GetFontWithName(string fontName)
	{
		if (!_fonts.TryGetValue(fontName, out FFont font))
		{
			throw new Exception("Couldn't find font named '" + fontName + "'");
		}
		return font;
	}
}
