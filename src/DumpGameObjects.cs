/*
 * Writes the live scene hierarchy to the Unity log when constructed. Each root object is walked
 * depth-first, and every object is logged with its components and their public property values,
 * indented one space per nesting level.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;


public class DumpGameObjects
{
    private readonly StringWriter m_stringWriter;
    /// <summary>
    /// Current indent in spaces. Dump and Traverse each raise it around their nested output and
    /// lower it afterwards.
    /// </summary>
    private int m_shift;

    public DumpGameObjects()
    {
        m_stringWriter = new StringWriter();
        m_shift = 0;

        // Only objects without a parent start a walk; their children are reached through Traverse.
        var goList = GameObject.FindObjectsOfType(typeof(GameObject));

        foreach (GameObject go in goList)
        {
            if (go.transform.parent == null)
            {
                this.Traverse(go);
            }
        }
    }

    private void Traverse(GameObject obj)
    {
        Dump(obj);

        m_shift++;
        foreach (Transform child in obj.transform)
        {
            Traverse(child.gameObject);
        }
        m_shift--;
    }

    private void DumpComponentProperty(Component cp, PropertyInfo propertyInfo)
    {
        m_stringWriter.GetStringBuilder().Append(' ', m_shift);
        m_stringWriter.GetStringBuilder().Append(propertyInfo.PropertyType + " " + propertyInfo.Name);

        try
        {
            m_stringWriter.GetStringBuilder().Append(" = " + propertyInfo.GetValue(cp, null) + "\n");
        }
        catch (Exception)
        {
            // A getter that throws with no index is retried as an indexer with one null index. If
            // that also throws, the exception message is written in place of the value.
            try
            {
                m_stringWriter.GetStringBuilder().Append("[0] = " + propertyInfo.GetValue(cp, new object[1]) + "\n");
            }
            catch (Exception e)
            {
                m_stringWriter.GetStringBuilder().Append("Boom : " + e.Message + "\n");
            }
        }
    }

    private void DumpComponent(Component cp)
    {
        m_stringWriter.GetStringBuilder().Append(' ', m_shift);
        Type cpType = cp.GetType();
        m_stringWriter.GetStringBuilder().AppendLine(cpType + " " + cp.name);

        // Static properties are included too, read with the component as the target.
        var instanceBindings = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
        var properties = cpType.GetProperties(instanceBindings);

        foreach (PropertyInfo propertyInfo in properties)
        {
            DumpComponentProperty(cp, propertyInfo);
        }
    }

    private void Dump(GameObject obj)
    {
        m_stringWriter.GetStringBuilder().Append(' ', m_shift);
        m_stringWriter.GetStringBuilder().AppendLine(obj.name);
        m_shift++;
        var cpList = obj.GetComponents<Component>();
        foreach (Component cp in cpList)
        {
            DumpComponent(cp);

        }

        m_shift--;

        // Hands each object's text to the engine log, then clears the buffer for the next one.
        UnityEngine.Debug.Log(m_stringWriter.ToString());
        m_stringWriter.GetStringBuilder().Length = 0;
    }
}
