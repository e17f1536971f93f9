/*
 * A plain pair of integer coordinates, marked serializable.
 */
using System;

namespace BloodTest
{
    [Serializable]
    public struct POINT
    {
        public int X;
        public int Y;
    }
}
