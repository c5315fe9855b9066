using System.Collections.Generic;

/// <summary>
/// The achievements' counters by id (such as AP027, the quests finished today).
/// </summary>
public class SuccesManager
{
    public static readonly SuccesManager Instance = new SuccesManager();

    private readonly Dictionary<string, int> m_vars = new Dictionary<string, int>();

    public int GetVarData(string id)
    {
        int value;
        return m_vars.TryGetValue(id, out value) ? value : 0;
    }

    public void SetVarData(string id, int value)
    {
        m_vars[id] = value;
    }

    public void AddVarData(string id, int amount)
    {
        AddVarData(id, amount, true);
    }

    // When notify is set, the new value is announced in the log.
    public void AddVarData(string id, int amount, bool notify)
    {
        m_vars[id] = GetVarData(id) + amount;
        if (notify)
        {
            UnityEngine.Debug.Log("Succes " + id + ": " + m_vars[id]);
        }
    }
}
