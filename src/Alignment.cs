using UnityEngine;
using OBTAVEL.Linker;

/// <summary>
/// Adds only a LinkerWarning field to OBTAVEL.Alignment. Behaviour is inherited.
/// </summary>
public class Alignment : OBTAVEL.Alignment
{
    public LinkerWarning lw;
}
