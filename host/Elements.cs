using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The levels that hold the game's level elements. Each group of elements is built in its own file (the partial
/// Add methods); a level not listed here holds plain bricks.
/// </summary>
public static partial class Elements
{
    static readonly Dictionary<int, Action<Level>> levels = new Dictionary<int, Action<Level>>();

    static Elements()
    {
        AddMovers();
        AddTraps();
        AddPickups();
    }

    static partial void AddMovers();
    static partial void AddTraps();
    static partial void AddPickups();

    static void Add(int set, int number, Action<Level> build) { levels[set * 100 + number] = build; }

    /// <summary>Fills the level with its elements; false for a level of plain bricks.</summary>
    public static bool Build(Level level, int set, int number)
    {
        Action<Level> build;
        if (!levels.TryGetValue(set * 100 + number, out build)) return false;
        build(level);
        return true;
    }
}
