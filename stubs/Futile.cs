// Stand-in for Futile, the game's 2D sprite layer: atlases read from the active mod folders, and nodes, sprites, meshes and containers that keep their place and order but draw nothing.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Futile
{
    public static FAtlasManager atlasManager = new FAtlasManager();
}

public class FAtlasElement(string name, Vector2 uvBottomLeft, Vector2 uvTopRight)
{
    public string name = name;
    public Vector2 uvBottomLeft = uvBottomLeft;
    public Vector2 uvTopLeft = new Vector2(uvBottomLeft.x, uvTopRight.y);
    public Vector2 uvTopRight = uvTopRight;
}

public class FAtlasManager
{
    public Dictionary<string, FAtlasElement> elements = new Dictionary<string, FAtlasElement>();

    public FAtlasManager()
    {
        // The game's own elements are there from the start.
        foreach (string name in new[] { "Futile_White", "pixel", "BodyA", "HipsA", "LegsA0", "PlayerArm0", "FaceA0", "KrakenMask0" })
        {
            elements[name] = new FAtlasElement(name, Vector2.zero, new Vector2(1f, 1f));
        }
        for (int i = 0; i < 18; i++)
        {
            elements["HeadA" + i] = new FAtlasElement("HeadA" + i, Vector2.zero, new Vector2(1f, 1f));
        }
    }

    // Reads <path>.txt from the active mod folders: "size W H", then one "name x y w h" line a
    // frame, the rectangle measured in pixels from the sheet's top left corner.
    public void LoadAtlas(string path)
    {
        // Futile itself reads TexturePacker JSON from the .txt and loads the sheet's image as a
        // texture; this stub parses the plain line format above and loads no image.
        string file = AssetManager.ResolveFilePath(path + ".txt");
        if (!File.Exists(file))
        {
            throw new FileNotFoundException("No atlas " + path);
        }
        float width = 1f, height = 1f;
        foreach (string line in File.ReadAllLines(file))
        {
            string[] f = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (f.Length == 3 && f[0] == "size")
            {
                width = float.Parse(f[1]);
                height = float.Parse(f[2]);
            }
            else if (f.Length == 5)
            {
                float x = float.Parse(f[1]), y = float.Parse(f[2]), w = float.Parse(f[3]), h = float.Parse(f[4]);
                elements[f[0]] = new FAtlasElement(f[0], new Vector2(x / width, 1f - (y + h) / height), new Vector2((x + w) / width, 1f - y / height));
            }
        }
    }

    public FAtlasElement GetElementWithName(string name)
    {
        if (!elements.TryGetValue(name, out FAtlasElement element))
        {
            throw new Exception("Couldn't find element named '" + name + "'");
        }
        return element;
    }
}

public class FNode
{
    public FContainer container;
    public float x;
    public float y;
    public float scaleX = 1f;
    public float scaleY = 1f;
    public float rotation;
    public bool isVisible = true;

    public float scale
    {
        get => scaleX;
        set
        {
            scaleX = value;
            scaleY = value;
        }
    }

    public void SetPosition(Vector2 pos)
    {
        x = pos.x;
        y = pos.y;
    }

    public Vector2 GetPosition() => new Vector2(x, y);

    public void MoveInFrontOfOtherNode(FNode other)
    {
        if (container != null && other.container == container)
        {
            container.children.Remove(this);
            container.children.Insert(container.children.IndexOf(other) + 1, this);
        }
    }

    public void MoveBehindOtherNode(FNode other)
    {
        if (container != null && other.container == container)
        {
            container.children.Remove(this);
            container.children.Insert(container.children.IndexOf(other), this);
        }
    }
}

public class FContainer : FNode
{
    public List<FNode> children = new List<FNode>();

    public void AddChild(FNode node)
    {
        node.container?.children.Remove(node);
        children.Add(node);
        node.container = this;
    }
}

public class FFacetElementNode : FNode
{
    public FAtlasElement element;
}

public class FSprite : FFacetElementNode
{
    public Color color = Color.white;
    public float anchorX = 0.5f;
    public float anchorY = 0.5f;

    public FSprite(FAtlasElement element)
    {
        this.element = element;
    }

    public FSprite(string elementName) : this(Futile.atlasManager.GetElementWithName(elementName))
    {
    }
}

public class TriangleMesh : FSprite
{
    public struct Triangle(int a, int b, int c)
    {
        public int a = a;
        public int b = b;
        public int c = c;
    }

    public Vector2[] vertices;
    public Vector2[] UVvertices;

    /// <summary>
    /// customColor and atlasedImage are ignored here and no vertex colour array is made, while
    /// Futile's TriangleMesh keeps one when customColor is set.
    /// </summary>
    public TriangleMesh(string elementName, Triangle[] triangles, bool customColor, bool atlasedImage = false) : base(elementName)
    {
        int count = 0;
        foreach (Triangle t in triangles)
        {
            count = Math.Max(count, Math.Max(t.a, Math.Max(t.b, t.c)) + 1);
        }
        vertices = new Vector2[count];
        UVvertices = new Vector2[count];
    }

    public void MoveVertice(int index, Vector2 pos)
    {
        vertices[index] = pos;
    }
}
