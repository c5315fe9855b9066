// The start: plays the engine's part for the hex tile map scene. It builds in code what the scene
// holds (a TilesManager with its atlas and tiles), runs the frame loop and prints what it shows.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Engine.Reset();
        exAtlas atlas = new exAtlas();
        atlas.material = new Material();
        atlas.elements = new exAtlas.Element[] { Element("grass", 0f), Element("sand", 0.25f), Element("water", 0.5f) };

        TilesManager map = new GameObject("TilesManager").AddComponent<TilesManager>();
        map.m_atlas = atlas;
        map.m_tiles.Add(Tile(0, 0, "grass"));
        map.m_tiles.Add(Tile(1, 0, "sand"));
        map.m_tiles.Add(Tile(0, 1, "water"));
        // The atlas has no "lava": this tile falls back to the first element.
        map.m_tiles.Add(Tile(1, 1, "lava"));

        Engine.Step(1f / 30);
        Console.WriteLine("First frame: " + Graphics.Calls.Count + " draw calls (each tile from Start, then the merged mesh)");
        Engine.Run(0.5f);

        Mesh merged = map.getGeneratedMesh();
        Console.WriteLine("Merged mesh: " + merged.vertices.Length + " vertices, " + merged.triangles.Length + " indices for " + map.m_tiles.Count + " tiles");
        foreach (TileParameter tile in map.m_tiles)
        {
            Console.WriteLine("Tile " + tile.m_Position + ": " + tile.GetName() + ", atlas element " + tile.m_spriteInfoIndex + (tile.lockName ? " (name locked)" : ""));
        }
        Vector3 point = new Vector3(13f, 0f, 2f);
        TileParameter found = map.getTileAtWorldPosition(point);
        Console.WriteLine("Tile under " + point + ": " + (found == null ? "none" : found.m_Position + " " + found.GetName()));
        Console.WriteLine("Draw calls this frame: " + Graphics.Calls.Count);
        foreach (string line in UnityEngine.Debug.Lines)
        {
            Console.WriteLine("Log: " + line);
        }
    }

    private static exAtlas.Element Element(string name, float x)
    {
        exAtlas.Element element = new exAtlas.Element();
        element.name = name;
        element.coords = new Rect(x, 0f, 0.25f, 0.25f);
        return element;
    }

    private static TileParameter Tile(int x, int y, string sprite)
    {
        TileParameter tile = new TileParameter();
        tile.m_Position = new Vector2(x, y);
        tile.SetSpriteName(sprite);
        return tile;
    }
}
