/*
 * Defines a PropertyAttribute with no fields, usable only as a marker on fields.
 */
using UnityEngine;

public class FenvaDexReadOnlyAttribute: PropertyAttribute
{ 
    
}
