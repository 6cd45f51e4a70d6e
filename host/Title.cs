/*
 * The start, continued: the Title screen's start states and objects, its prefabs (preview models, list cells) and the preview model's clips.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Program
{
}
