/*
 * Plain data types for a Voronoi builder. They are points, sites carrying an index, and edges
 * holding three floats a, b and c, two endpoint sites and the two sites they separate. Half-edges
 * link left and right and to a next entry, and output segments join two site indices. SiteSorterYX
 * orders sites by y, then x.
 */
using System.Collections.Generic;

namespace Voronoi2
{
	//==========================================================================
	public class Point
	{
		public float x;
		public float y;

		public Point()
		{		
		}

		public void setPoint(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	//==========================================================================
	public class Site
	{
		public Point coord; // position of site
		public int sitenbr; // index in array that contains sites and edges
		public Site()
		{
			coord = new Point();
		}

	}

	//==========================================================================
	public class Edge
	{
		public float a;
		public float b;
		public float c;
		public Site[] ep; // extremes of this edge
		public Site[] reg; // regions separated by this edge
		public int edgenbr; // index into list of sites and edges.

		public Edge()
		{
			// ep and reg always have exactly two slots, both created empty.
			ep = new Site[2];
			reg = new Site[2];
		}
	}

	//==========================================================================
	public class Halfedge
	{
		public Halfedge ELleft;
		public Halfedge ELright;
		public Edge ELedge;
		public bool deleted;
		public int ELpm;
		public Site vertex;
		public float ystar;
		public Halfedge PQnext;

		public Halfedge()
		{
			PQnext = null;
		}
	}

	//==========================================================================
	public class GraphEdge
	{
		public float x1;
		public float y1;
		public float x2;
		public float y2;
		public int site1;
		public int site2;

		public GraphEdge()
		{
			
		}
	}

    public class SiteSorterYX : IComparer<Site>
    {
        #region IComparer Members

        public SiteSorterYX()
        {
	
        }

        /// <summary>
        /// Sorts ascending by y, breaking ties by ascending x; e.g. (5,1) comes before (2,3), and
        /// (2,3) before (4,3), while identical coordinates give 0.
        /// </summary>
        public int Compare(Site p1, Site p2)
        {
            Point s1 = p1.coord;
            Point s2 = p2.coord;

            if (s1.y < s2.y)
                return (-1);
            if (s1.y > s2.y)
                return (1);
            if (s1.x < s2.x)
                return (-1);
            if (s1.x > s2.x)
                return (1);

            return (0);
        }


        #endregion
    }
}
