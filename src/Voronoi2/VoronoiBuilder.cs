/*
 * Build resets the per-run state and puts the clip box in order. PrepareSites then stores each
 * site with its input index, sorts the sites and records their bounds for the two hashes. Sweep
 * repeatedly takes whichever comes first, the next sorted site or the lowest queued circle event,
 * and updates the beach line and the queue. EndPoint records each vertex on its edge, and ClipLine
 * turns an edge into a GraphEdge once both ends are known or the sweep is over. All working state
 * lives in instance fields, so one instance must not run two builds at once.
 */
using System;
using System.Collections.Generic;

namespace Voronoi2
{
    /// <summary>
    /// Builds a Voronoi diagram with Fortune's sweep line. The sites are swept from the lowest y up;
    /// the beach line is the doubly linked list of half-edges (with a hash for lookups by x) and the
    /// circle events wait in a bucketed priority queue ordered by their ystar. Every finished edge is
    /// clipped to the bounding box and given out as a GraphEdge whose site1 and site2 are the indices
    /// of the two sites it separates in the input arrays. The sites must be distinct.
    /// </summary>
    public class VoronoiBuilder
    {
        /// <summary>
        /// Index 0 of an edge's reg and ep arrays, and the tag of a half-edge on that side; RE - x
        /// switches between the two.
        /// </summary>
        private const int LE = 0;
        private const int RE = 1;

        /// <summary>
        /// The clip box from Build, with min and max put in order, so swapped bounds still give a
        /// valid box.
        /// </summary>
        private float borderMinX, borderMaxX, borderMinY, borderMaxY;
        /// <summary>
        /// Bounding box of the sites; it only spreads x over the beach-line hash and y over the
        /// queue buckets and plays no part in clipping.
        /// </summary>
        private float xmin, xmax, ymin, ymax, deltax, deltay;
        private int siteidx;
        /// <summary>
        /// Vertex and edge counters, restarted at 0 by PrepareSites.
        /// </summary>
        private int nvertices;
        private int nedges;
        private int nsites;
        private Site[] sites;
        private Site bottomsite;
        /// <summary>
        /// Both hash sizes scale with (int)sqrt(n + 4): 12 sites give 4, so 16 queue buckets and 8
        /// beach-line buckets.
        /// </summary>
        private int sqrtNsites;

        /// <summary>
        /// PQmin is a bucket index at or below the lowest non-empty bucket; PQbucket only lowers it
        /// and PQfirst only raises it.
        /// </summary>
        private int PQcount;
        private int PQmin;
        private int PQhashsize;
        /// <summary>
        /// Each slot is a dummy head whose PQnext chain holds that bucket's events sorted by ystar,
        /// then by x.
        /// </summary>
        private Halfedge[] PQhash;

        private int ELhashsize;
        /// <summary>
        /// Cache of beach-line half-edges by x bucket; entries can be stale and are checked on use.
        /// Bucket 0 keeps ELleftend and the last bucket keeps ELrightend, because ELleftbnd never
        /// writes to the end buckets.
        /// </summary>
        private Halfedge[] ELhash;
        /// <summary>
        /// Sentinels with no edge at the two ends of the beach line; both stand for bottomsite as a
        /// region.
        /// </summary>
        private Halfedge ELleftend, ELrightend;

        private List<GraphEdge> allEdges;

        /// <summary>
        /// The edges of the Voronoi diagram of the sites (xs[i], ys[i]) inside the box.
        /// </summary>
        public List<GraphEdge> Build(float[] xs, float[] ys, float minX, float maxX, float minY, float maxY)
        {
            allEdges = new List<GraphEdge>();
            // With no sites there are no edges, and returning here also keeps PrepareSites from
            // reading xs[0] of an empty array.
            if (xs.Length == 0)
            {
                return allEdges;
            }

            borderMinX = Math.Min(minX, maxX);
            borderMaxX = Math.Max(minX, maxX);
            borderMinY = Math.Min(minY, maxY);
            borderMaxY = Math.Max(minY, maxY);

            // ys must hold at least xs.Length values; any extra values are ignored.
            PrepareSites(xs, ys);
            siteidx = 0;
            Sweep();
            return allEdges;
        }

        private void PrepareSites(float[] xs, float[] ys)
        {
            nsites = xs.Length;
            nvertices = 0;
            nedges = 0;
            sqrtNsites = (int)Math.Sqrt(nsites + 4.0);
            sites = new Site[nsites];
            xmin = xmax = xs[0];
            ymin = ymax = ys[0];
            for (int i = 0; i < nsites; i++)
            {
                sites[i] = new Site();
                sites[i].coord.setPoint(xs[i], ys[i]);
                // The input index is stored before sorting, so PushGraphEdge can report site1 and
                // site2 as positions in xs and ys.
                sites[i].sitenbr = i;
                xmin = Math.Min(xmin, xs[i]);
                xmax = Math.Max(xmax, xs[i]);
                ymin = Math.Min(ymin, ys[i]);
                ymax = Math.Max(ymax, ys[i]);
            }

            // Sweep orders a site against a circle event by y and then by x, so this sort must
            // follow the same rule for the sites to come out in sweep order.
            Array.Sort(sites, new SiteSorterYX());
            deltax = xmax - xmin;
            deltay = ymax - ymin;
        }

        /// <summary>
        /// Returns null once every site has been handed out; Sweep treats that as the end of site
        /// events.
        /// </summary>
        private Site NextSite()
        {
            return siteidx < nsites ? sites[siteidx++] : null;
        }

        /// <summary>
        /// Builds the perpendicular bisector of s1 and s2 as a*x + b*y = c from the points
        /// equidistant to both. It divides by the larger of |dx| and |dy|, so that coefficient is
        /// exactly 1 and the other lies in [-1, 1]. Example: (0,0) and (2,0) give dx 2 and c = 0 +
        /// 4 * 0.5 = 2, then a 1, b 0, c 1, which is the line x = 1. ClipLine and RightOf test a ==
        /// 1 to choose their branch.
        /// </summary>
        private Edge Bisect(Site s1, Site s2)
        {
            Edge newedge = new Edge();
            // reg[1] is treated as the upper site elsewhere, so callers pass the lower site first.
            newedge.reg[0] = s1;
            newedge.reg[1] = s2;

            float dx = s2.coord.x - s1.coord.x;
            float dy = s2.coord.y - s1.coord.y;
            float adx = Math.Abs(dx);
            float ady = Math.Abs(dy);
            newedge.c = s1.coord.x * dx + s1.coord.y * dy + (dx * dx + dy * dy) * 0.5f;
            if (adx > ady)
            {
                newedge.a = 1.0f;
                newedge.b = dy / dx;
                newedge.c /= dx;
            }
            else
            {
                newedge.b = 1.0f;
                newedge.a = dx / dy;
                newedge.c /= dy;
            }

            newedge.edgenbr = nedges++;
            return newedge;
        }

        /// <summary>
        /// Vertices get their own numbering in sitenbr; GraphEdge never sees it, because it reads
        /// only the sites in reg.
        /// </summary>
        private void MakeVertex(Site vertex)
        {
            vertex.sitenbr = nvertices++;
        }

        private void PQinitialize()
        {
            PQcount = 0;
            PQmin = 0;
            // The heads are allocated once, so a bucket chain never starts at null.
            PQhashsize = 4 * sqrtNsites;
            PQhash = new Halfedge[PQhashsize];
            for (int i = 0; i < PQhashsize; i++)
            {
                PQhash[i] = new Halfedge();
            }
        }

        /// <summary>
        /// Maps ystar linearly over [ymin, ymax] onto the buckets: with ymin 0, deltay 10 and 16
        /// buckets, ystar 2.5 lands in bucket 4. Events above ymax go to the last bucket, and when
        /// all sites share one y every event goes to bucket 0. Lowering PQmin here keeps PQfirst
        /// from starting its scan past a newly filled bucket.
        /// </summary>
        private int PQbucket(Halfedge he)
        {
            int bucket = deltay > 0 ? (int)((he.ystar - ymin) / deltay * PQhashsize) : 0;
            if (bucket < 0)
            {
                bucket = 0;
            }

            if (bucket >= PQhashsize)
            {
                bucket = PQhashsize - 1;
            }

            if (bucket < PQmin)
            {
                PQmin = bucket;
            }

            return bucket;
        }

        /// <summary>
        /// Queues the circle event of he at vertex v. ystar is v.y plus the circle radius, which is
        /// the sweep y at which the event fires. A non-null vertex marks he as queued, and PQdelete
        /// relies on that.
        /// </summary>
        private void PQinsert(Halfedge he, Site v, float offset)
        {
            he.vertex = v;
            he.ystar = v.coord.y + offset;
            Halfedge last = PQhash[PQbucket(he)];
            Halfedge next;
            // Keeps the bucket ordered by ystar and then by vertex x, so the head of the lowest
            // non-empty bucket is the next event.
            while ((next = last.PQnext) != null &&
                   (he.ystar > next.ystar || (he.ystar == next.ystar && v.coord.x > next.vertex.coord.x)))
            {
                last = next;
            }

            he.PQnext = last.PQnext;
            last.PQnext = he;
            PQcount++;
        }

        private void PQdelete(Halfedge he)
        {
            // A half-edge without a vertex is not queued, so deleting it does nothing.
            if (he.vertex == null)
            {
                return;
            }

            // ystar has not changed since insertion, so this is the bucket the half-edge went into
            // and the walk reaches it.
            Halfedge last = PQhash[PQbucket(he)];
            while (last.PQnext != he)
            {
                last = last.PQnext;
            }

            last.PQnext = he.PQnext;
            PQcount--;
            // Clearing the vertex lets the half-edge be queued again later.
            he.vertex = null;
        }

        private bool PQempty()
        {
            return PQcount == 0;
        }

        /// <summary>
        /// Must only be called while PQcount is above 0, otherwise the scan runs past the array. It
        /// returns the next event as (vertex x, ystar).
        /// </summary>
        private Point PQfirst()
        {
            while (PQhash[PQmin].PQnext == null)
            {
                PQmin++;
            }

            Point answer = new Point();
            answer.x = PQhash[PQmin].PQnext.vertex.coord.x;
            answer.y = PQhash[PQmin].PQnext.ystar;
            return answer;
        }

        private Halfedge PQextractmin()
        {
            // Relies on PQfirst having just moved PQmin to a non-empty bucket, which Sweep does on
            // every pass. The vertex is left set because Sweep reads it next.
            Halfedge current = PQhash[PQmin].PQnext;
            PQhash[PQmin].PQnext = current.PQnext;
            PQcount--;
            return current;
        }

        /// <summary>
        /// A null edge makes a sentinel; pm says which side of e the half-edge traces, LE or RE.
        /// </summary>
        private Halfedge HEcreate(Edge e, int pm)
        {
            Halfedge answer = new Halfedge();
            answer.ELedge = e;
            answer.ELpm = pm;
            answer.PQnext = null;
            answer.vertex = null;
            return answer;
        }

        private void ELinitialize()
        {
            // With one site (int)sqrt(5) is 2, so there are at least 4 buckets and the two end
            // buckets are always different.
            ELhashsize = 2 * sqrtNsites;
            ELhash = new Halfedge[ELhashsize];
            ELleftend = HEcreate(null, 0);
            ELrightend = HEcreate(null, 0);
            ELleftend.ELleft = null;
            ELleftend.ELright = ELrightend;
            ELrightend.ELleft = ELleftend;
            ELrightend.ELright = null;
            ELhash[0] = ELleftend;
            ELhash[ELhashsize - 1] = ELrightend;
        }

        /// <summary>
        /// For an LE half-edge the right region is reg[1], for an RE one it is reg[0]. A sentinel
        /// stands for bottomsite, so the first site event splits the arc of the lowest site.
        /// </summary>
        private Site RightRegion(Halfedge he)
        {
            if (he.ELedge == null)
            {
                return bottomsite;
            }

            return he.ELpm == LE ? he.ELedge.reg[RE] : he.ELedge.reg[LE];
        }

        private Site LeftRegion(Halfedge he)
        {
            if (he.ELedge == null)
            {
                return bottomsite;
            }

            return he.ELpm == LE ? he.ELedge.reg[LE] : he.ELedge.reg[RE];
        }

        /// <summary>
        /// Links newHe directly right of lb. ELleftbnd never returns ELrightend, so lb always has a
        /// right neighbour.
        /// </summary>
        private void ELinsert(Halfedge lb, Halfedge newHe)
        {
            newHe.ELleft = lb;
            newHe.ELright = lb.ELright;
            lb.ELright.ELleft = newHe;
            lb.ELright = newHe;
        }

        /// <summary>
        /// The deleted flag tells ELgethash to drop any hash entry that still points at he.
        /// </summary>
        private void ELdelete(Halfedge he)
        {
            he.ELleft.ELright = he.ELright;
            he.ELright.ELleft = he.ELleft;
            he.deleted = true;
        }

        /// <summary>
        /// Out-of-range buckets give null, so the outward search in ELleftbnd can step past either
        /// end; stale entries are cleared when found.
        /// </summary>
        private Halfedge ELgethash(int bucket)
        {
            if (bucket < 0 || bucket >= ELhashsize)
            {
                return null;
            }

            Halfedge he = ELhash[bucket];
            if (he == null || !he.deleted)
            {
                return he;
            }

            ELhash[bucket] = null;
            return null;
        }

        /// <summary>
        /// Finds the beach-line half-edge directly left of p: p is right of the result and not
        /// right of its right neighbour. The x bucket gives a starting guess. When that bucket is
        /// empty, buckets are tried alternately left and right of it, and the search always ends
        /// because bucket 0 holds ELleftend.
        /// </summary>
        private Halfedge ELleftbnd(Point p)
        {
            int bucket = deltax > 0 ? (int)((p.x - xmin) / deltax * ELhashsize) : 0;
            if (bucket < 0)
            {
                bucket = 0;
            }

            if (bucket >= ELhashsize)
            {
                bucket = ELhashsize - 1;
            }

            Halfedge he = ELgethash(bucket);
            if (he == null)
            {
                for (int i = 1; i < ELhashsize; i++)
                {
                    if ((he = ELgethash(bucket - i)) != null)
                    {
                        break;
                    }

                    if ((he = ELgethash(bucket + i)) != null)
                    {
                        break;
                    }
                }
            }

            // Walks right while p stays right of the half-edge, then steps back one. Otherwise it
            // walks left until p is right of a half-edge or the left end is reached.
            if (he == ELleftend || (he != ELrightend && RightOf(he, p)))
            {
                do
                {
                    he = he.ELright;
                }
                while (he != ELrightend && RightOf(he, p));

                he = he.ELleft;
            }
            else
            {
                do
                {
                    he = he.ELleft;
                }
                while (he != ELleftend && !RightOf(he, p));
            }

            // End buckets are left alone so they keep the sentinels.
            if (bucket > 0 && bucket < ELhashsize - 1)
            {
                ELhash[bucket] = he;
            }

            return he;
        }

        /// <summary>
        /// site1 and site2 are input indices, because reg only ever holds input sites and never
        /// vertices.
        /// </summary>
        private void PushGraphEdge(Site leftSite, Site rightSite, float x1, float y1, float x2, float y2)
        {
            GraphEdge newEdge = new GraphEdge();
            newEdge.x1 = x1;
            newEdge.y1 = y1;
            newEdge.x2 = x2;
            newEdge.y2 = y2;
            newEdge.site1 = leftSite.sitenbr;
            newEdge.site2 = rightSite.sitenbr;
            allEdges.Add(newEdge);
        }

        /// <summary>
        /// Turns an edge into a segment inside the clip box and adds it; a null endpoint means the
        /// edge runs on to the border. Steep lines (a == 1, x = c - b*y) are ranged by y and the
        /// others (b == 1, y = c - a*x) by x. The range is clamped on that axis, then the other
        /// coordinate is clamped by solving the line again. Example: x = 1 with no endpoints in
        /// [0,10]x[0,10] gives (1,0) to (1,10).
        /// </summary>
        private void ClipLine(Edge e)
        {
            float pxmin = borderMinX;
            float pxmax = borderMaxX;
            float pymin = borderMinY;
            float pymax = borderMaxY;
            float x1, y1, x2, y2;
            Site s1, s2;

            // s1 bounds the low end of the range and s2 the high end; for a == 1 with b >= 0 they
            // are taken as ep[1], ep[0].
            if (e.a == 1.0f && e.b >= 0.0f)
            {
                s1 = e.ep[1];
                s2 = e.ep[0];
            }
            else
            {
                s1 = e.ep[0];
                s2 = e.ep[1];
            }

            if (e.a == 1.0f)
            {
                y1 = pymin;
                if (s1 != null && s1.coord.y > pymin)
                {
                    y1 = s1.coord.y;
                }

                if (y1 > pymax)
                {
                    y1 = pymax;
                }

                x1 = e.c - e.b * y1;
                y2 = pymax;
                if (s2 != null && s2.coord.y < pymax)
                {
                    y2 = s2.coord.y;
                }

                if (y2 < pymin)
                {
                    y2 = pymin;
                }

                x2 = e.c - e.b * y2;
                // When both ends lie beyond the same x side, the segment misses the box and no
                // GraphEdge is added. With b == 0 both x values equal c, so either both are out on
                // one side or neither is, and the divisions by b below only run when b is nonzero.
                if ((x1 > pxmax && x2 > pxmax) || (x1 < pxmin && x2 < pxmin))
                {
                    return;
                }

                if (x1 > pxmax)
                {
                    x1 = pxmax;
                    y1 = (e.c - x1) / e.b;
                }

                if (x1 < pxmin)
                {
                    x1 = pxmin;
                    y1 = (e.c - x1) / e.b;
                }

                if (x2 > pxmax)
                {
                    x2 = pxmax;
                    y2 = (e.c - x2) / e.b;
                }

                if (x2 < pxmin)
                {
                    x2 = pxmin;
                    y2 = (e.c - x2) / e.b;
                }
            }
            else
            {
                x1 = pxmin;
                if (s1 != null && s1.coord.x > pxmin)
                {
                    x1 = s1.coord.x;
                }

                if (x1 > pxmax)
                {
                    x1 = pxmax;
                }

                y1 = e.c - e.a * x1;
                x2 = pxmax;
                if (s2 != null && s2.coord.x < pxmax)
                {
                    x2 = s2.coord.x;
                }

                if (x2 < pxmin)
                {
                    x2 = pxmin;
                }

                y2 = e.c - e.a * x2;
                // The same rejection works on y. With a == 0 both y values equal c, so the
                // divisions by a are only reached when a is nonzero.
                if ((y1 > pymax && y2 > pymax) || (y1 < pymin && y2 < pymin))
                {
                    return;
                }

                if (y1 > pymax)
                {
                    y1 = pymax;
                    x1 = (e.c - y1) / e.a;
                }

                if (y1 < pymin)
                {
                    y1 = pymin;
                    x1 = (e.c - y1) / e.a;
                }

                if (y2 > pymax)
                {
                    y2 = pymax;
                    x2 = (e.c - y2) / e.a;
                }

                if (y2 < pymin)
                {
                    y2 = pymin;
                    x2 = (e.c - y2) / e.a;
                }
            }

            PushGraphEdge(e.reg[0], e.reg[1], x1, y1, x2, y2);
        }

        /// <summary>
        /// Stores s as end lr of e; once the other end, RE - lr, is set as well, the edge is
        /// complete and is clipped at once.
        /// </summary>
        private void EndPoint(Edge e, int lr, Site s)
        {
            e.ep[lr] = s;
            if (e.ep[RE - lr] == null)
            {
                return;
            }

            ClipLine(e);
        }

        /// <summary>
        /// True when the point lies right of the half-edge.
        /// </summary>
        private bool RightOf(Halfedge el, Point p)
        {
            // topsite is reg[1], the upper site. A point right of its x is always right of an LE
            // half-edge, and a point at or left of it is never right of an RE one; only the other
            // two cases need geometry.
            Edge e = el.ELedge;
            Site topsite = e.reg[1];
            bool rightOfSite = p.x > topsite.coord.x;
            if (rightOfSite && el.ELpm == LE)
            {
                return true;
            }

            if (!rightOfSite && el.ELpm == RE)
            {
                return false;
            }

            bool above;
            // For steep bisectors, cheap sign tests on the offset from topsite settle most points.
            // When they do not and fast stays false, the exact test compares a quadratic in that
            // offset, with the result flipped when b is negative.
            if (e.a == 1.0f)
            {
                float dyp = p.y - topsite.coord.y;
                float dxp = p.x - topsite.coord.x;
                bool fast = false;
                if ((!rightOfSite && e.b < 0.0f) || (rightOfSite && e.b >= 0.0f))
                {
                    above = dyp >= e.b * dxp;
                    fast = above;
                }
                else
                {
                    above = p.x + p.y * e.b > e.c;
                    if (e.b < 0.0f)
                    {
                        above = !above;
                    }

                    if (!above)
                    {
                        fast = true;
                    }
                }

                if (!fast)
                {
                    float dxs = topsite.coord.x - e.reg[0].coord.x;
                    above = e.b * (dxp * dxp - dyp * dyp) < dxs * dyp * (1.0f + 2.0f * dxp / dxs + e.b * e.b);
                    if (e.b < 0.0f)
                    {
                        above = !above;
                    }
                }
            }
            else
            {
                // For b == 1, yl is the bisector's y at p.x; p counts as above when its vertical
                // gap to (p.x, yl) is larger than that point's distance to topsite.
                float yl = e.c - e.a * p.x;
                float t1 = p.y - yl;
                float t2 = p.x - topsite.coord.x;
                float t3 = yl - topsite.coord.y;
                above = t1 * t1 > t2 * t2 + t3 * t3;
            }

            // Above means right for an LE half-edge; an RE half-edge traces the other side, so its
            // answer is inverted.
            return el.ELpm == LE ? above : !above;
        }

        /// <summary>
        /// Used as the queue offset: from vertex (0,0) to site (3,4) it is 5, so the event fires at
        /// ystar 5, the top of the circle.
        /// </summary>
        private static float Distance(Site s, Site t)
        {
            float dx = s.coord.x - t.coord.x;
            float dy = s.coord.y - t.coord.y;
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// Where the bisectors of two half-edges meet, or null when they do not meet above the
        /// sweep line.
        /// </summary>
        private Site Intersect(Halfedge el1, Halfedge el2)
        {
            Edge e1 = el1.ELedge;
            Edge e2 = el2.ELedge;
            // Sentinels have no edge and never produce an event.
            if (e1 == null || e2 == null)
            {
                return null;
            }

            // Bisectors that share their upper site produce no event.
            if (e1.reg[1] == e2.reg[1])
            {
                return null;
            }

            // Solves a1*x + b1*y = c1 and a2*x + b2*y = c2 by Cramer's rule; a d near zero means
            // the lines are near parallel. Example: x = 1 and y = 2 give d 1, xint 1, yint 2.
            float d = e1.a * e2.b - e1.b * e2.a;
            if (-1.0e-10f < d && d < 1.0e-10f)
            {
                return null;
            }

            float xint = (e1.c * e2.b - e2.c * e1.b) / d;
            float yint = (e2.c * e1.a - e1.c * e2.a) / d;

            Halfedge el;
            Edge e;
            // The half-edge whose upper site is lower, by y and then x, decides the allowed side:
            // an LE half-edge only accepts points left of its upper site's x, an RE one only
            // points at or right of it.
            if (e1.reg[1].coord.y < e2.reg[1].coord.y ||
                (e1.reg[1].coord.y == e2.reg[1].coord.y && e1.reg[1].coord.x < e2.reg[1].coord.x))
            {
                el = el1;
                e = e1;
            }
            else
            {
                el = el2;
                e = e2;
            }

            bool rightOfSite = xint >= e.reg[1].coord.x;
            if ((rightOfSite && el.ELpm == LE) || (!rightOfSite && el.ELpm == RE))
            {
                return null;
            }

            // A new Site that is not an input site; MakeVertex numbers it only when its event
            // fires.
            Site v = new Site();
            v.coord.x = xint;
            v.coord.y = yint;
            return v;
        }

        /// <summary>
        /// Each pass takes the earlier of the next site and the first queued event, by y and then
        /// x; the loop ends once both are used up.
        /// </summary>
        private void Sweep()
        {
            PQinitialize();
            ELinitialize();

            bottomsite = NextSite();
            Site newsite = NextSite();
            // newintstar can be left over from an earlier pass, but it is only read when the queue
            // is not empty, right after PQfirst refreshes it.
            Point newintstar = null;

            while (true)
            {
                if (!PQempty())
                {
                    newintstar = PQfirst();
                }

                if (newsite != null && (PQempty() || newsite.coord.y < newintstar.y ||
                                        (newsite.coord.y == newintstar.y && newsite.coord.x < newintstar.x)))
                {
                    // site event: the new site splits the arc above it
                    Halfedge lbnd = ELleftbnd(newsite.coord);
                    // bot is the site whose arc lies above newsite. Both half-edges of the new
                    // bisector go between lbnd and rbnd, LE first, which splits that arc in two.
                    Halfedge rbnd = lbnd.ELright;
                    Site bot = RightRegion(lbnd);
                    Edge e = Bisect(bot, newsite);
                    Halfedge bisector = HEcreate(e, LE);
                    ELinsert(lbnd, bisector);
                    // lbnd's old event is replaced because its right neighbour is now the new
                    // bisector; p is equidistant from bot and newsite, so newsite gives the
                    // radius.
                    Site p = Intersect(lbnd, bisector);
                    if (p != null)
                    {
                        PQdelete(lbnd);
                        PQinsert(lbnd, p, Distance(p, newsite));
                    }

                    lbnd = bisector;
                    bisector = HEcreate(e, RE);
                    ELinsert(lbnd, bisector);
                    p = Intersect(bisector, rbnd);
                    if (p != null)
                    {
                        PQinsert(bisector, p, Distance(p, newsite));
                    }

                    newsite = NextSite();
                }
                else if (!PQempty())
                {
                    // circle event: an arc disappears and a Voronoi vertex is made
                    Halfedge lbnd = PQextractmin();
                    // The arc between lbnd and rbnd vanishes at v. bot is the site left of it, top
                    // the site right of it, and both half-edges end at v.
                    Halfedge llbnd = lbnd.ELleft;
                    Halfedge rbnd = lbnd.ELright;
                    Halfedge rrbnd = rbnd.ELright;
                    Site bot = LeftRegion(lbnd);
                    Site top = RightRegion(rbnd);
                    Site v = lbnd.vertex;
                    MakeVertex(v);
                    EndPoint(lbnd.ELedge, lbnd.ELpm, v);
                    EndPoint(rbnd.ELedge, rbnd.ELpm, v);
                    // rbnd's own pending event is dropped before rbnd leaves the beach line.
                    ELdelete(lbnd);
                    PQdelete(rbnd);
                    ELdelete(rbnd);

                    // The new bisector needs the lower site first. pm records the swap: it sets
                    // the side of the new half-edge and makes v end RE - pm of the new edge.
                    int pm = LE;
                    if (bot.coord.y > top.coord.y)
                    {
                        Site temp = bot;
                        bot = top;
                        top = temp;
                        pm = RE;
                    }

                    Edge e = Bisect(bot, top);
                    Halfedge bisector = HEcreate(e, pm);
                    ELinsert(llbnd, bisector);
                    EndPoint(e, RE - pm, v);
                    // The new bisector is checked for events against both neighbours; p lies on
                    // the bisector of bot and top, so its distance to bot is the radius.
                    Site p = Intersect(llbnd, bisector);
                    if (p != null)
                    {
                        PQdelete(llbnd);
                        PQinsert(llbnd, p, Distance(p, bot));
                    }

                    p = Intersect(bisector, rrbnd);
                    if (p != null)
                    {
                        PQinsert(bisector, p, Distance(p, bot));
                    }
                }
                else
                {
                    break;
                }
            }

            // Edges still on the beach line are clipped with whatever ends they have, and a
            // missing end runs to the box border.
            for (Halfedge lbnd = ELleftend.ELright; lbnd != ELrightend; lbnd = lbnd.ELright)
            {
                ClipLine(lbnd.ELedge);
            }
        }
    }
}
