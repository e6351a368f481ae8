/*
 * Declares an empty class that has no members, state or behavior.
 */
using System.Reflection.Emit;
using UnityEngine;

public class FFTool
{
    
    
}
