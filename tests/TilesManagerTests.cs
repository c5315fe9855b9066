/*
 * Checks TilesManager, which lays hexagonal tiles on a grid, resolves their sprites in an exAtlas
 * and draws them. Map resets the engine and builds a manager with a three-element atlas whose
 * coords step 0.25 in x, so a tile's m_Coords show which element it resolved to. The first frame
 * runs Start, which draws each tile once and builds the merged mesh; later frames draw only that
 * mesh. Setting TileSize or calling reset rebuilds the hexagon and redraws straight away.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TilesManagerTests
{
    /// <summary>
    /// This is the expected x offset between tiles (0,0) and (1,0) for hexagons whose corners lie 7
    /// from their centre.
    /// </summary>
    private const float Spacing = 12.124355f;

    [Fact]
    public void StartBuildsTheHexagonAndTheMergedMesh()
    {
        TilesManager map = Map(Tile(0, 0, "grass"), Tile(1, 0, "sand"), Tile(0, 1, "water"));

        Engine.Step(1f / 30);

        Vector3[] vertices = map.getGeneratedMesh().vertices;
        int[] triangles = map.getGeneratedMesh().triangles;
        // Three tiles of six vertices each give 18 vertices and 36 indices, 12 indices per tile.
        Assert.Equal(18, vertices.Length);
        Assert.Equal(36, triangles.Length);
        for (int j = 0; j < 6; j++)
        {
            // Corners start at 30 degrees and step by 60; tile (1,0) repeats them shifted by
            // Spacing in x.
            Assert.Equal(Quaternion.Euler(0, 30 + 60 * j, 0) * new Vector3(7, 0, 0), vertices[j]);
            Assert.Equal(vertices[j] + new Vector3(Spacing, 0, 0), vertices[6 + j]);
        }
        // The second tile uses the same four-triangle pattern as the first, offset by its 6
        // vertices.
        Assert.Equal(new int[] { 6, 7, 8, 6, 8, 10, 8, 9, 10, 10, 11, 6 }, triangles.Skip(12).Take(12));
    }

    [Fact]
    public void ATileWhoseSpriteTheAtlasLacksFallsBackToTheFirstElementWithItsNameLocked()
    {
        TilesManager map = Map(Tile(0, 0, "sand"), Tile(1, 0, "lava"));

        Engine.Step(1f / 30);

        TileParameter sand = map.m_tiles[0];
        // Sand is element 1, so its coords start at x 0.25.
        Assert.Equal(1, sand.m_spriteInfoIndex);
        Assert.Equal(new Vector4(0.25f, 0, 0.25f, 0.25f), sand.m_Coords);
        TileParameter lava = map.m_tiles[1];
        Assert.Equal(0, lava.m_spriteInfoIndex);
        // Lava is not in the atlas, so the tile takes element 0 but keeps its own name, with
        // lockName set.
        Assert.True(lava.lockName);
        Assert.Equal("lava", lava.GetName());
        Assert.Equal(new Vector4(0, 0, 0.25f, 0.25f), lava.m_Coords);
    }

    [Fact]
    public void EachFrameDrawsTheMergedMeshAfterTheTilesOfStart()
    {
        TileParameter sand = Tile(1, 0, "sand");
        sand.m_color = Color.red;
        TilesManager map = Map(Tile(0, 0, "grass"), sand);
        map.transform.position = new Vector3(0, 0, 5);

        Engine.Step(1f / 30);
        // The first frame makes three calls: one per tile from Start plus the merged mesh. The
        // tile call carries its colour and its atlas coords as _CoordOffset.
        Assert.Equal(3, Graphics.Calls.Count);
        DrawCall sandCall = Graphics.Calls[1];
        Assert.Equal(new Vector3(Spacing, 0, 5), sandCall.position);
        Assert.Equal(Color.red, sandCall.colors["_Color"]);
        Assert.Equal(new Color(0.25f, 0, 0.25f, 0.25f), sandCall.colors["_CoordOffset"]);

        Engine.Step(1f / 30);
        // Later frames issue only the merged mesh, with the atlas material, at the manager's
        // position.
        DrawCall merged = Assert.Single(Graphics.Calls);
        Assert.Same(map.getGeneratedMesh(), merged.mesh);
        Assert.Same(map.m_atlas.material, merged.material);
        Assert.Equal(new Vector3(0, 0, 5), merged.position);
    }

    [Fact]
    public void TheTileUnderAWorldPointIsFoundAlsoOnATurnedManager()
    {
        TilesManager map = Map(Tile(0, 0, "grass"), Tile(1, 0, "sand"), Tile(-1, 1, "water"));
        map.transform.position = new Vector3(100, 0, 0);
        Engine.Step(1f / 30);

        // A point 3 past the centre of tile (1,0) still maps to cell (1,0).
        Assert.Equal(new Vector2(1, 0), map.worldPositionToCellCenter(new Vector3(100 + Spacing + 3, 0, 2)));
        // A point near (-6, 10.5) from the manager falls in tile (-1,1).
        Assert.Same(map.m_tiles[2], map.getTileAtWorldPosition(new Vector3(100 - 6, 0, 10.5f + 1)));
        // No tile covers (0, -10.5), so the lookup returns null.
        Assert.Null(map.getTileAtWorldPosition(new Vector3(100, 0, -10.5f)));

        // After a 90 degree turn about y, the lookup follows the manager's rotation, so tile (1,0)
        // now lies along -z.
        map.transform.rotation = Quaternion.Euler(0, 90, 0);
        Assert.Same(map.m_tiles[1], map.getTileAtWorldPosition(new Vector3(100 + 1, 0, -Spacing + 2)));
        Assert.Same(map.m_tiles[0], map.getTileAtWorldPosition(new Vector3(100 + 2, 0, 1)));
    }

    [Fact]
    public void SettingTheTileSizeRescalesTheHexagonAndKeepsTheGrid()
    {
        TilesManager map = Map(Tile(0, 0, "grass"), Tile(2, 0, "sand"));
        Engine.Step(1f / 30);
        Graphics.Calls.Clear();

        // Setting TileSize redraws at once, with two calls for two tiles and corners at radius 3,
        // while cell positions still use Spacing.
        map.TileSize = 3;

        Assert.Equal(2, Graphics.Calls.Count);
        Assert.All(Graphics.Calls[0].mesh.vertices, vertex => Assert.Equal(3f, vertex.magnitude, 4));
        Assert.Same(map.m_tiles[1], map.getTileAtWorldPosition(new Vector3(2 * Spacing, 0, 0)));
    }

    [Fact]
    public void SelectTilesInSquareSelectsTheTilesInsideTheOutlineOnly()
    {
        TilesManager map = Map(Tile(0, 0, "grass"), Tile(1, 0, "sand"), Tile(0, 1, "water"), Tile(3, 0, "sand"));
        Engine.Step(1f / 30);

        // The outline spans x -5 to 20 and z -5 to 5, so only tiles (0,0) and (1,0) lie inside it.
        map.SelectTilesInSquare(new List<Vector3> { new Vector3(-5, 0, -5), new Vector3(-5, 0, 5), new Vector3(20, 0, 5), new Vector3(20, 0, -5) });

        Assert.Equal(new[] { map.m_tiles[0], map.m_tiles[1] }, map.m_selectedTile);
    }

    [Fact]
    public void ResetRebuildsAndKeepsTheLaterOfTwoTilesAtOnePosition()
    {
        // Reset drops the earlier of two tiles sharing (0,0) and keeps the later one second in the
        // list. It also redraws with the TileSize set before it.
        TilesManager map = Map(Tile(0, 0, "grass"), Tile(1, 0, "sand"));
        Engine.Step(1f / 30);
        TileParameter later = Tile(0, 0, "water");
        map.m_tiles.Add(later);
        map.TileSize = 5;
        Graphics.Calls.Clear();

        map.reset();

        Assert.Equal(new[] { map.m_tiles[0], later }.Select(tile => tile.m_Position), map.m_tiles.Select(tile => tile.m_Position));
        Assert.Same(later, map.m_tiles[1]);
        Assert.Equal(2, Graphics.Calls.Count);
        Assert.Equal(5f, Graphics.Calls[0].mesh.vertices[0].magnitude, 4);
    }

    [Fact]
    public void TheSpriteListAndTheElementByNameReadTheAtlas()
    {
        TilesManager map = Map();

        Assert.Equal(new[] { "grass", "sand", "water" }, map.getSpriteList());
        Assert.Same(map.m_atlas.elements[2], map.getElementByName("water"));
        // A missing name returns element 0, the same fallback the lava tile uses.
        Assert.Same(map.m_atlas.elements[0], map.getElementByName("lava"));
    }

    [Fact]
    public void WithoutAnAtlasStartLogsABadConfiguration()
    {
        TilesManager map = Map(Tile(0, 0, "grass"));
        // With the atlas removed after Map, Start logs exactly one line.
        map.m_atlas = null;

        Engine.Step(1f / 30);

        Assert.Equal("Tile manager bad Configuration", Assert.Single(UnityEngine.Debug.Lines));
    }

    private static TilesManager Map(params TileParameter[] tiles)
    {
        Engine.Reset();
        exAtlas atlas = new exAtlas();
        atlas.material = new Material();
        atlas.elements = new[] { "grass", "sand", "water" }.Select((name, i) => new exAtlas.Element { name = name, coords = new Rect(0.25f * i, 0, 0.25f, 0.25f) }).ToArray();
        TilesManager map = new GameObject("TilesManager").AddComponent<TilesManager>();
        map.m_atlas = atlas;
        map.m_tiles.AddRange(tiles);
        return map;
    }

    private static TileParameter Tile(int x, int y, string sprite)
    {
        TileParameter tile = new TileParameter();
        tile.m_Position = new Vector2(x, y);
        tile.SetSpriteName(sprite);
        return tile;
    }
}
