/*
 * Keeps a list of hexagonal tiles on an axial grid and draws them with Graphics.DrawMesh every
 * frame, either one hexagon per tile or as one merged mesh. Start builds the shared hexagon, fits
 * its UVs to the atlas, resolves each tile's sprite, and builds the merged mesh when no child
 * MeshRenderer exists. cellToWorld and worldPositionToCellCenter convert between grid cells and
 * positions. Selection helpers pick tiles by cell, by world point or by a polygon of corners.
 * ExecuteInEditMode makes Start and Update run in the editor as well.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
public class TilesManager : MonoBehaviour
{
    /// <summary>
    /// Merged mesh of all tiles, built by generateMesh and drawn by RepaintGeneratedMesh; it stays
    /// null when Start stops on a missing atlas or finds a child MeshRenderer.
    /// </summary>
    private Mesh m_generatedMesh;

    public Material m_EditorMaterial;

    public Material m_SquareMaterial;

    public exAtlas m_atlas;

    Mesh EditorMesh;

    Mesh m_editorSquareMesh;
    public bool m_drawSquareMesh;

    /// <summary>
    /// Single hexagon shared by every tile, with its vertices on a circle of radius m_TileSize
    /// around the origin.
    /// </summary>
    private Mesh m_mesh;

    /// <summary>
    /// When true, Update draws each tile separately through Repaint; when false, it draws the
    /// merged mesh. Start sets it to false.
    /// </summary>
    public bool m_drawEditMode = true;
    /// <summary>
    /// Tile manager info of my Game
    /// </summary>
    public System.Collections.Generic.List<TileParameter> m_tiles = new System.Collections.Generic.List<TileParameter>();
    /// <summary>
    /// Tiles size
    /// </summary>
    public int m_TileSize = 7;
    /// <summary>
    /// distance between mesh
    /// </summary>
    public int m_TileMeshGrid = 7;

    private MaterialPropertyBlock materialProperty;

    /// <summary>
    /// References into m_tiles chosen by SelectTilesInSquare; Repaint draws them after the other
    /// tiles.
    /// </summary>
    public System.Collections.Generic.List<TileParameter> m_selectedTile = new System.Collections.Generic.List<TileParameter>();

    public float thickness = 0.05f;

    public Color EditorColor = Color.white;

    public float cameraRotation;

    /// <summary>
    /// Corners of the selection polygon; CreateSquareEditor reads the first four.
    /// </summary>
    private System.Collections.Generic.List<Vector3> m_SquarePointList;

    private Rect m_selectSquare;


    /// <summary>
    /// The setter rescales m_mesh in place. Each vertex lies at the old radius, so normalizing it
    /// and multiplying by the new value moves it to the new radius: (6.06, 0, -3.5) at size 7
    /// becomes (3.46, 0, -2) at size 4. m_mesh must already exist, so the setter only works after
    /// Start or reset.
    /// </summary>
    public int TileSize
    {
        get
        {
            return m_TileSize;
        }
        set
        {
            Vector3[] vertices = new Vector3[m_mesh.vertices.Length];
            for (int i = 0; i < m_mesh.vertices.Length; i++)
            {
                vertices[i] = m_mesh.vertices[i].normalized * value;
            }
            m_mesh.vertices = vertices;
            m_mesh.RecalculateBounds();
            m_TileSize = value;
            Repaint();
        }
    }

    void Start()
    {
        m_mesh = BuildHexagone();
        materialProperty = new MaterialPropertyBlock();
        m_drawEditMode = false;
        // Without an atlas there are no UVs, sprites or merged mesh, so m_generatedMesh stays null
        // and RepaintGeneratedMesh draws nothing.
        if (m_atlas == null)
        {
            Logger.LogWarning("Tile manager bad Configuration", LogLevel.Warning, "NONE");
            return;
        }
        // Sizes the shared hexagon's UVs to the width of the first atlas element.
        createUV(m_atlas.elements[0].coords);
        foreach (TileParameter tile in m_tiles)
        {
            tile.Build(m_atlas);
            // A name missing from the atlas gives -1. The tile then falls back to element 0, and
            // lockName stops SetTexCoord from replacing the stored name with that element's name.
            if (tile.m_spriteInfoIndex == -1)
            {
                tile.lockName = true;
                tile.m_spriteInfoIndex = 0;
            }
            SetTexCoord(tile, m_atlas.elements[tile.m_spriteInfoIndex]);
        }
        // The merged mesh is built only when no child renderer already draws the tiles.
        if (GetComponentInChildren<MeshRenderer>() == null)
        {
            generateMesh();
        }
        Repaint();
    }

    /// <summary>
    /// Builds a flat hexagon in the XZ plane. Vertex i sits at 30 + 60·i degrees, so vertex 0 is
    /// (0.866, 0, -0.5)·m_TileSize, and vertices 1 and 4 are the pointed ends on the Z axis. The
    /// triangles (0,1,2), (0,2,4), (2,3,4) and (4,5,0) cover it, and the UVs map the unit circle
    /// onto 0..1.
    /// </summary>
    Mesh BuildHexagone()
    {
        Mesh Hexa;
        float rayon = m_TileSize;
        int nbVertex = 6;
        Vector3[] vertex = new Vector3[nbVertex];
        Vector2[] uv = new Vector2[nbVertex];
        Vector3[] normals = new Vector3[nbVertex];
        Color[] colors = new Color[nbVertex];
        Hexa = new Mesh();
        Hexa.vertices = new Vector3[nbVertex];

        for (int i = 0; i < nbVertex; i++)
        {
            Vector3 normal = Rotate(Vector3.right, i * 60 * Mathf.PI / 180 + Mathf.PI / 6);
            uv[i] = new Vector2((normal.x + 1) / 2, (normal.z + 1) / 2);
            vertex[i] = rayon * normal;
            normals[i] = Vector3.zero;
            colors[i] = Color.white;
        }
        Hexa.vertices = vertex;
        Hexa.uv = uv;
        Hexa.colors = colors;
        Hexa.normals = normals;
        Hexa.triangles = new int[]
			{
				   0  , 1 , 2  , 
				   0  , 2 , 4  , 
				   2  , 3 , 4  , 
				   4 , 5 , 0   , 
				
			};
        Hexa.name = "superHexagone";
        return Hexa;
    }

    /// <summary>
    /// Concatenates one copy of m_mesh per tile into m_generatedMesh: 6 vertices and 12 triangle
    /// indices per tile, with tile i using vertices 6i to 6i+5. Positions stay in local grid space,
    /// and RepaintGeneratedMesh applies the object's transform. m_atlas must be set because
    /// createUV reads it.
    /// </summary>
    public void generateMesh()
    {
        if (EditorMesh != null)
            EditorMesh.Clear();
        if (m_generatedMesh != null)
        {

            m_generatedMesh.Clear();
        }
        // Refreshes m_mesh.uv before those UVs are copied below.
        createUV(m_atlas.elements[0].coords);
        if (m_generatedMesh == null)
            m_generatedMesh = new Mesh();
        int nbVertex = m_tiles.Count * m_mesh.vertices.Length;
        Vector3[] vertex = new Vector3[nbVertex];
        Vector2[] mesh_uv = new Vector2[nbVertex];
        Vector3[] mesh_normal = new Vector3[nbVertex];
        int[] triangles = new int[m_tiles.Count * m_mesh.triangles.Length];
        Color[] vertexColor = new Color[nbVertex];
        for (int i = 0; i < m_tiles.Count; i++)
        {
            TileParameter currentSquare = m_tiles[i];


            for (int j = 0; j < m_mesh.vertices.Length; j++)
            {
                // Vertices are only translated, never rotated; orientation is applied through the
                // UVs instead.
                vertex[i * m_mesh.vertices.Length + j] = m_mesh.vertices[j] + cellToWorld(currentSquare.m_Position);
                // Orientation in 60-degree steps shifts which vertex receives each UV, wrapping
                // past vertex 5. For orientation 120, ceil is 2, so UV 0 goes to vertex 2; at j =
                // 4 the shift becomes -4, so UV 4 lands on vertex 0.
                int ceil = currentSquare.orientation / 60 ;
                ceil = (j + ceil > 5)? ceil - 6 : ceil;
                mesh_uv[i * m_mesh.vertices.Length + j + ceil] = m_mesh.uv[j] + new Vector2(currentSquare.m_Coords.x, currentSquare.m_Coords.y);
                mesh_normal[i * m_mesh.vertices.Length + j + ceil] = Vector3.up;

                // Color is indexed without the shift, since every vertex of a tile gets the same
                // tint.
                vertexColor[i * m_mesh.vertices.Length + j] = currentSquare.m_color;

            }
            // Offsets each of the 12 template indices by the tile's first vertex; for example,
            // tile 2 maps template index 4 to vertex 16.
            triangles[i * m_mesh.triangles.Length] = m_mesh.triangles[0] + i * m_mesh.vertices.Length;
            triangles[i * m_mesh.triangles.Length + 1] = m_mesh.triangles[1] + i * m_mesh.vertices.Length;
            triangles[i * m_mesh.triangles.Length + 2] = m_mesh.triangles[2] + i * m_mesh.vertices.Length;
            triangles[i * m_mesh.triangles.Length + 3] = m_mesh.triangles[3] + i * m_mesh.vertices.Length;
            triangles[i * m_mesh.triangles.Length + 4] = m_mesh.triangles[4] + i * m_mesh.vertices.Length;
            triangles[i * m_mesh.triangles.Length + 5] = m_mesh.triangles[5] + i * m_mesh.vertices.Length;
            triangles[i * m_mesh.triangles.Length + 6] = m_mesh.triangles[6] + i * m_mesh.vertices.Length;
            triangles[i * m_mesh.triangles.Length + 7] = m_mesh.triangles[7] + i * m_mesh.vertices.Length;
            triangles[i * m_mesh.triangles.Length + 8] = m_mesh.triangles[8] + i * m_mesh.vertices.Length;
            triangles[i * m_mesh.triangles.Length + 9] = m_mesh.triangles[9] + i * m_mesh.vertices.Length;
            triangles[i * m_mesh.triangles.Length + 10] = m_mesh.triangles[10] + i * m_mesh.vertices.Length;
            triangles[i * m_mesh.triangles.Length + 11] = m_mesh.triangles[11] + i * m_mesh.vertices.Length;
        }
        m_generatedMesh.vertices = vertex;
        m_generatedMesh.uv = mesh_uv;
        m_generatedMesh.normals = mesh_normal;
        m_generatedMesh.triangles = triangles;
        m_generatedMesh.colors = vertexColor;
        m_generatedMesh.RecalculateBounds();
        // The recomputed normals replace the Vector3.up values assigned above.
        m_generatedMesh.RecalculateNormals();
        m_generatedMesh.name = "generatedMesh";
    }

    public Mesh getGeneratedMesh()
    {
        return m_generatedMesh;
    }


    /// <summary>
    /// Graphics.DrawMesh draws for one frame only, so every visible mesh is submitted again on each
    /// Update.
    /// </summary>
    void Update()
    {



        GameObject go = GameObject.Find("Plane");

        if (materialProperty == null)
        {
            materialProperty = new MaterialPropertyBlock();
        }

        if (m_drawEditMode)
        {
            Repaint();
            if (m_drawSquareMesh)
            {
                materialProperty.Clear();
                materialProperty.AddColor("_Color", Color.red);
                // With fewer than four corners the frame is skipped, and this early return also
                // leaves m_drawSquareMesh set.
                if (m_SquarePointList.Count < 4)
                {
                    return;
                }
                
                CreateSquareEditor();
                Graphics.DrawMesh(m_editorSquareMesh, new Vector3(0, 0.2f, 0), Quaternion.identity, m_SquareMaterial, 0, null, 0, materialProperty);
                
            }
            // Cleared every frame, so the caller must request the selection frame again to keep it
            // visible.
            m_drawSquareMesh = false;
            
        }
        else
        {
            RepaintGeneratedMesh();
        }
    }


    void RepaintGeneratedMesh()
    {
        // No merged mesh without an atlas, or when a child MeshRenderer draws the tiles.
        if (m_generatedMesh == null)
            return;
        materialProperty.Clear();
        // Drawn with the atlas material at the object's position and rotation, matching the
        // local-space layout from generateMesh.
        Graphics.DrawMesh(m_generatedMesh, transform.position, transform.rotation,  m_atlas.material, 0, null, 0, materialProperty);
    }

    /// <summary>
    /// Rebuilds the merged mesh and then redraws the individual tiles.
    /// </summary>
    public void Refresh()
    {
        generateMesh();
        Repaint();
    }

    /// <summary>
    /// Submits one hexagon per tile: unselected tiles first, then every selected tile, so selected
    /// tiles come last. Each cell position is rotated by the object's yaw, converted from degrees
    /// to radians for Rotate.
    /// </summary>
    void Repaint()
    {
        foreach (TileParameter tile in m_tiles)
        {
            if(m_selectedTile.Contains(tile))
            {
                continue;
            }
            Vector3 selectedPositionInWorldSpace =transform.position + Rotate(cellToWorld(tile.m_Position), transform.rotation.eulerAngles.y * Mathf.PI / 180);
            DrawHexagone(tile, selectedPositionInWorldSpace);
        }
        foreach (TileParameter tile in m_selectedTile)
        {
            Vector3 selectedPositionInWorldSpace = transform.position + Rotate(cellToWorld(tile.m_Position), transform.rotation.eulerAngles.y * Mathf.PI / 180);
            DrawHexagone(tile, selectedPositionInWorldSpace);
        }
    }

    /// <summary>
    /// The atlas rectangle reaches the shader as _CoordOffset through AddColor, using the implicit
    /// Vector4-to-Color conversion. The tile's own rotation is applied after the object's rotation.
    /// </summary>
    void DrawHexagone(TileParameter tile, Vector3 cellWorldPosition)
    {
        materialProperty.Clear();
        materialProperty.AddColor("_Color", tile.m_color);
        Vector4 _coords = tile.m_Coords;
        materialProperty.AddColor("_CoordOffset", _coords);
        Graphics.DrawMesh(m_mesh, cellWorldPosition, transform.rotation * tile.m_localRotation, m_atlas.material, 0, null, 0, materialProperty);
        

    }

    /// <summary>
    /// Outlines a tile with EditorMesh, which is created on first use, 0.1 units above the tiles
    /// and with the full 0..1 texture rectangle.
    /// </summary>
    void DrawSelectedTile(TileParameter tileEditor)
    {
        if (EditorMesh == null)
            CreateEditorMesh();
        materialProperty.Clear();
        materialProperty.AddColor("_Color", EditorColor);
        Vector4 _coords = new Vector4(0, 0, 1, 1);
        materialProperty.AddColor("_CoordOffset", _coords);
        Graphics.DrawMesh(EditorMesh, transform.position + new Vector3(0, 0.1f, 0) + Rotate(cellToWorld(tileEditor.m_Position), transform.rotation.eulerAngles.y * Mathf.PI / 180), transform.rotation, m_EditorMaterial, 0, null, 0, materialProperty);

    }

    /// <summary>
    /// Stores the element's rectangle as offset (x, y) and size (z, w), and takes its name unless
    /// the tile has lockName set.
    /// </summary>
    public void SetTexCoord(TileParameter tile, exAtlas.Element info)
    {
        tile.m_Coords = new Vector4(info.coords.x, info.coords.y, info.coords.width, info.coords.height);
        tile.SetSpriteName(info.name);
    }

    public System.Collections.Generic.List<string> getSpriteList()
    {
        System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
        foreach (exAtlas.Element elmt in m_atlas.elements)
        {
            names.Add(elmt.name);
        }
        return names;
    }

    /// <summary>
    /// Returns the index of the first element equal to elmt, or 0 when none matches; that result
    /// looks the same as a match on the first element.
    /// </summary>
    public int getIndex(exAtlas.Element elmt)
    {
        for (int i = 0; i < m_atlas.elements.Length; i++)
        {
            if (m_atlas.elements[i] == elmt)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// Compares names with string.CompareTo, which is culture-aware; an unknown name yields the
    /// first element rather than null.
    /// </summary>
    public exAtlas.Element getElementByName(string elementName)
    {
        foreach (exAtlas.Element elmt in m_atlas.elements)
        {
            if (elmt.name.CompareTo(elementName) == 0)
            {
                return elmt;
            }
        }
        return m_atlas.elements[0];
    }

    /// <summary>
    /// Converts axial hex coordinates to a local position: x = (q + r/2)·√3·grid and z =
    /// 1.5·r·grid. With grid 7, cell (1, 0) maps to (12.12, 0, 0) and cell (0, 1) to (6.06, 0,
    /// 10.5).
    /// </summary>
    Vector3 cellToWorld(Vector2 cellPosition)
    {
        return new Vector3((cellPosition.x + cellPosition.y * Mathf.Sin(Mathf.PI / 6)) * Mathf.Sqrt(3), 0,
                            cellPosition.y * 1.5f) * m_TileMeshGrid;
    }

    /// <summary>
    /// Unity's Vector2 equality tolerates tiny float differences. Returns the first tile at that
    /// cell, or null.
    /// </summary>
    public TileParameter GetTileOnGrid(Vector2 pos)
    {
        foreach (TileParameter tile in m_tiles)
        {
            if (tile.m_Position == pos)
            {
                return tile;
            }
        }
        return null;
    }

    public TileParameter getTileAtWorldPosition(Vector3 worldPosition)
    {
        Vector2 cellPosition = worldPositionToCellCenter(worldPosition);
        foreach (TileParameter tile in m_tiles)
        {
            // Unlike GetTileOnGrid, this compares exact components; the candidate cell always has
            // whole-number components.
            if (tile.m_Position.x == cellPosition.x && tile.m_Position.y == cellPosition.y)
            {
                return tile;
            }
        }
        return null;
    }

    /// <summary>
    /// Replaces the selection with the tiles whose world centre lies inside the polygon. For each
    /// edge it takes the y component of the cross product of the vectors to both corners. A tile
    /// stays in only if no two nonzero values differ in sign, which holds inside a convex polygon
    /// wound either way. Zero values, from a centre on an edge line, are skipped, and an empty list
    /// selects every tile.
    /// </summary>
    public void SelectTilesInSquare(System.Collections.Generic.List<Vector3> list)
    {
        m_SquarePointList = list;
        m_selectedTile.Clear();
        
        foreach (TileParameter tile in m_tiles)
        {
            Vector3 selectedPositionInWorldSpace = transform.position + Rotate(cellToWorld(tile.m_Position), transform.rotation.eulerAngles.y * Mathf.PI / 180);
            float equation = 0;
            bool IsIn = true;
            for (int i = 0; i < list.Count; i++)
            {
                Vector3 normal = list[i] - selectedPositionInWorldSpace;
                Vector3 normalLast = list[(i + 1) % list.Count] - selectedPositionInWorldSpace;
                float dequation = Vector3.Cross(normal, normalLast).y;
                if (equation == 0)
                {
                    equation = dequation;
                }
                else if (equation * dequation < 0)
                {
                    IsIn = false;
                }

            }
            if (IsIn)
            {
                m_selectedTile.Add(tile);
            }
        }
    }

    /// <summary>
    /// Inverse of cellToWorld. The point is moved into local space and turned into fractional axial
    /// coordinates, a for r and b for q. The four cells from truncating each value and stepping one
    /// away from zero are compared, and the one with the nearest centre wins. With grid 7, local
    /// (6.06, 0, 10.5) gives a = 1 and b = 0. Mathf.Sign(0) is 1, so the candidates are q in {0, 1}
    /// and r in {1, 2}, and (0, 1) wins at distance 0.
    /// </summary>
    public Vector2 worldPositionToCellCenter(Vector3 worldPosition)
    {
        Vector3 cellPos = worldPosition - transform.position;
        // Undoes the object's yaw so the point is in the same frame that cellToWorld produces.
        cellPos = Rotate(cellPos, -transform.eulerAngles.y * Mathf.PI / 180);
        // Divides by m_TileMeshGrid, the spacing that cellToWorld multiplies by.
        float a = cellPos.z / (1.5f * m_TileMeshGrid);
        float b = (cellPos.x / Mathf.Sqrt(3)) - (cellPos.z * Mathf.Sin(Mathf.PI / 6) / 1.5f);
        b /= m_TileMeshGrid;

        Vector2 ints = new Vector2((int)b, ((int)b) + Mathf.Sign(b));
        Vector2 intt = new Vector2((int)a, ((int)a) + Mathf.Sign(a));

        Vector2 cell = new Vector2(ints[0], intt[0]);
        float distMin = float.MaxValue;

        for (int i = 0; i < 2; i++)
        {
            for (int j = 0; j < 2; j++)
            {
                Vector3 tmp = cellToWorld(new Vector2(ints[i], intt[j]));
                if ((tmp - cellPos).magnitude < distMin)
                {
                    distMin = (tmp - cellPos).magnitude;
                    cell = new Vector2(ints[i], intt[j]);
                }
            }
        }
        return cell;
    }

    /// <summary>
    /// Tourne le vecteur de l'angle donné.
    /// </summary>
    /// <param name="v"></param>
    /// <param name="a">L'angle en radian</param>
    /// <returns></returns>
    Vector3 Rotate(Vector3 v, float a)
    {
       // Turns about the Y axis and keeps y unchanged; at pi/2, Vector3.right becomes (0, 0, -1).
       float cosa = Mathf.Cos(a);
       float sina = Mathf.Sin(a);
       return new Vector3(v.x * cosa + v.z * sina, v.y, v.z * cosa - v.x * sina);
   }


    /// <summary>
    /// Rewrites only m_mesh's UVs: the hexagon corners are mapped into a square of side
    /// uvCoords.width, with v flipped compared with BuildHexagone. The rectangle's x and y are not
    /// used here, because the tiles add their own offset. Calls Start first when m_mesh does not
    /// exist yet.
    /// </summary>
    public void createUV(Rect uvCoords)
   {
       if (m_mesh == null)
       {
           Start();
       }
       float width = uvCoords.width;
       Vector2[] mesh_uv = new Vector2[6];

       for (int i = 0; i < 6; i++)
       {
           Vector3 normal = Rotate(Vector3.right, i * 60 * Mathf.PI / 180 + Mathf.PI / 6);
           mesh_uv[i] = new Vector2((normal.x + 1) / 2, -(normal.z - 1) / 2 ) * width;
       }
       m_mesh.uv = mesh_uv; 
   }

    /// <summary>
    /// Builds a frame mesh from the first four polygon corners. The outer ring is m_SquarePointList
    /// reordered as 0, 1, 3, 2. The inner ring pushes each corner one unit diagonally, turned by
    /// cameraRotation degrees, and eight triangles fill the band between the two rings.
    /// </summary>
    void CreateSquareEditor()
    {
        // A local value that hides the thickness field used by CreateEditorMesh.
        float thickness = 1f;
        const int nbVertex = 4;
        Vector3[] vertex = new Vector3[nbVertex * 2];
        float deg2Rad = Mathf.PI / 180f;
        vertex[0] = m_SquarePointList[0];
        vertex[1] = m_SquarePointList[1];
        vertex[2] = m_SquarePointList[3];
        vertex[3] = m_SquarePointList[2];
        vertex[4] = m_SquarePointList[0] + Rotate(new Vector3(thickness, 0, thickness), cameraRotation * deg2Rad);
        vertex[5] = m_SquarePointList[1] + Rotate(new Vector3(thickness, 0, -thickness), cameraRotation * deg2Rad);
        vertex[6] = m_SquarePointList[3] + Rotate(new Vector3(-thickness, 0, thickness), cameraRotation * deg2Rad);
        vertex[7] = m_SquarePointList[2] + Rotate(new Vector3(-thickness, 0, -thickness), cameraRotation * deg2Rad);
        Vector2[] uv = new Vector2[nbVertex * 2]
        {
            new Vector2(0,0),
            new Vector2(0, 1f),
            new Vector2(1f, 0),
            new Vector2(1f, 1f),
            new Vector2(0.1f, 0.1f),
            new Vector2(0.1f, 0.9f),
            new Vector2(0.9f, 0.1f),
            new Vector2(0.9f, 0.9f)
        };
        Vector3[] normals = new Vector3[nbVertex * 2]
        {
            Vector3.zero,
            Vector3.zero,
            Vector3.zero,
            Vector3.zero,
            Vector3.zero,
            Vector3.zero,
            Vector3.zero,
            Vector3.zero
        };
        if (m_editorSquareMesh == null)
            m_editorSquareMesh = new Mesh();
        m_editorSquareMesh.vertices = vertex;
        m_editorSquareMesh.uv = uv;
        m_editorSquareMesh.normals = normals;

        m_editorSquareMesh.triangles = new int[6 * nbVertex]
            {
                   0  , 5 , 4   , 
                   0 , 1 , 5    , 
                   1 , 7 , 5    , 
                   1 , 3 , 7    , 
                   3 , 6 , 7    , 
                   3 , 2 , 6    , 
                   2 , 4 , 6    , 
                   2 , 0 , 4    
            };
        m_editorSquareMesh.name = "square";
        m_editorSquareMesh.RecalculateBounds();
    }

    /// <summary>
    /// Builds a hexagon outline. Even vertices sit at radius m_TileSize and odd ones at (1 -
    /// thickness)·m_TileSize, which gives 7 and 6.65 with the defaults. Twelve triangles join the
    /// two rings edge by edge. The UVs sample atlas element 0, so m_atlas must be set.
    /// </summary>
    public void CreateEditorMesh()
    {
        const int nbVertex = 6;
        Vector3[] vertex = new Vector3[2 * nbVertex];
        Vector2[] uv = new Vector2[2 * nbVertex];
        Vector3[] normals = new Vector3[2 * nbVertex];
        EditorMesh = new Mesh();
        EditorMesh.vertices = new Vector3[2 * nbVertex];
        for (int i = 0; i < nbVertex; i++)
        {
            Vector3 normal = Rotate(Vector3.right, i * 60 * Mathf.PI / 180 + Mathf.PI / 6);
            Vector3 normalin = Rotate(Vector3.right * (1 - thickness), i * 60 * Mathf.PI / 180 + Mathf.PI / 6);
            Rect uvCoords = m_atlas.elements[0].coords;
            uv[2 * i ] = new Vector2(uvCoords.x, uvCoords.y) + new Vector2((normal.x + 1) / 2, (normal.z + 1) / 2) * uvCoords.width;
            uv[2 * i + 1] = new Vector2(uvCoords.x, uvCoords.y) + new Vector2((normalin.x + 1) / 2, (normalin.z + 1) / 2) * uvCoords.width;
            vertex[2 * i] = m_TileSize * normal;
            vertex[2 * i + 1] = m_TileSize * normalin;
            normals[2 * i] = Vector3.zero;
            normals[2 * i + 1] = Vector3.zero;
            
        }
        EditorMesh.vertices = vertex;
        EditorMesh.uv = uv;
        EditorMesh.normals = normals;

        EditorMesh.triangles = new int[6 * nbVertex]
            {
                   0  , 3 , 1   , 
                   0 , 2 , 3    , 
                   2 , 5 , 3    , 
                   2 , 4 , 5    , 
                   4 , 7 , 5    , 
                   4 , 6 , 7    , 
                   6 , 9 , 7    , 
                   6 , 8 , 9    , 
                  8 , 11 , 9    , 
                   8 , 10, 11    , 
                   10 , 1 , 11    , 
                   10    , 0 , 1    
            };
        EditorMesh.name = "superHexagone";
        EditorMesh.RecalculateBounds();
    }

    /// <summary>
    /// Clears the selection, then removes every tile that shares a cell with a later tile in the
    /// list, keeping the last one at each position. Iterating over a copy keeps the indices stable
    /// while m_tiles shrinks; with three tiles on one cell, only the third remains.
    /// </summary>
    public void CheckMultiCell()
    {
        m_selectedTile.Clear();
        System.Collections.Generic.List<TileParameter> checkTileList = new System.Collections.Generic.List<TileParameter>();
        checkTileList.AddRange(m_tiles);
        for (int i = checkTileList.Count - 1; i >= 0; i--)
        {
            for (int j = checkTileList.Count - 1; j >= i +1; j--)
            {
                if (checkTileList[i].m_Position == checkTileList[j].m_Position)
                {
                    m_tiles.Remove(checkTileList[i]);
                }
            }
        }
    }

    /// <summary>
    /// Drops EditorMesh so that it is rebuilt on next use, then recreates the hexagon at the
    /// current m_TileSize along with its UVs. It removes duplicate cells and redraws, but leaves
    /// the merged mesh unchanged.
    /// </summary>
    public void reset()
    {
        EditorMesh = null;
        if (m_atlas == null)
        {
            Logger.LogWarning("Tile manager bad Configuration", LogLevel.Warning, "NONE");
            return;
        }
        m_mesh = BuildHexagone();
        createUV(m_atlas.elements[0].coords);
        CheckMultiCell();
        Repaint();

    }
}
