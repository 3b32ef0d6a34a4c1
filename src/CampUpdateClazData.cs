/*
 * Declares an empty public class with no fields or methods.
 */
using CSProtoData;
using UnityEngine;
public class CampUpdateClazData
{
}
