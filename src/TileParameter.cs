/*
 * Serializable data for one tile: grid position, tint, atlas sprite name and index, texture
 * rectangle and a Y-axis orientation in degrees. Build turns the stored sprite name into an atlas
 * index and refreshes the rotation. The orientation property keeps m_localRotation in step with
 * m_orientation.
 */
using UnityEngine;
using System;

[System.Serializable]
public class TileParameter {
    /// <summary>
    /// The tint color of the texture
    /// </summary>
    public Color m_color;
    public Vector2 m_Position;
    public int m_spriteInfoIndex = 0;
    /// <summary>
    /// Written by TilesManager.SetTexCoord: x and y hold the atlas offset, z and w the width and
    /// height.
    /// </summary>
    public Vector4 m_Coords;
    [SerializeField]
    private string m_name;
    
    /// <summary>
    /// Set by TilesManager.Start when the name is missing from the atlas, so that SetSpriteName
    /// keeps the stored name.
    /// </summary>
    public bool lockName;
    [SerializeField]
    private int m_orientation;

    public Quaternion m_localRotation;
    
    public TileParameter()
    {
        m_color = Color.white;
        m_Position = Vector2.zero;
        orientation = 0;
        m_spriteInfoIndex = 0;
    }
    public TileParameter(TileParameter other)
    {
        CopyParameter(other);
    }

    public void Build(exAtlas atlas)
    {
        m_spriteInfoIndex = atlas.GetIndexByName(m_name);
        m_localRotation = Quaternion.Euler(new Vector3(0, orientation, 0));
    }

    /// <summary>
    /// Copies color, position, sprite index and orientation; setting orientation through the
    /// property also rebuilds m_localRotation.
    /// </summary>
    public void CopyParameter(TileParameter other)
    {
        m_color = other.m_color;
        m_Position = other.m_Position;
        m_spriteInfoIndex = other.m_spriteInfoIndex;
        orientation = other.orientation;
    }

    public void SetSpriteName(string spriteName)
    {
        if(!lockName)
        { 
            m_name = spriteName;
        }
    }

    public string GetName()
    {
        return m_name;
    }

    public int orientation
    {
        get
        {
            return m_orientation;
        }
        set
        {
            m_orientation = value;
            m_localRotation = Quaternion.Euler(new Vector3(0, m_orientation, 0));
        }
    }
}
