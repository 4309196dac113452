using System;
using System.Collections.Generic;

/// <summary>
/// Creation tables: groups keyed by id, each listing per-step data.
/// </summary>
[Serializable]
public class CreationLevelTable
{
    public CreationLevelGroup[] table;
    }

[Serializable]
public class CreationLevelGroup
{
    public int id;
    public List<CreationLevelData> group;
    }

[Serializable]
public class CreationLevelData
{
    public int step;
    public int highNumber;
    public int[] creationTable;
    }
