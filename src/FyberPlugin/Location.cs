/*
 * Simple holder for a longitude and latitude pair, both stored as doubles.
 */
using UnityEngine;

namespace FyberPlugin
{
    public class Location
    {
        public double Long { get; set; }
        public double Lat { get; set; }
    }
}
