/*
 * Defines an exception that carries nothing beyond its message string.
 */
using System;
namespace LanmeNo.GeometryAnalyzer.ClipperLib
{
    class ClipperException : Exception
    {
        public ClipperException(string description) : base(description) { }
    }
}
