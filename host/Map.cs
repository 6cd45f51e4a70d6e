/*
 * The start, continued: the Map scene's objects and links, the match's prefabs (roles, robots, skill buttons, loot, bullets) and the role's animation clips.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Program
{
}
