/*
 * The start, continued: the splash scene, the settings screens (account, nickname, head, frame), localized texts and the visual components, in the scenes where their code runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Program
{
}
