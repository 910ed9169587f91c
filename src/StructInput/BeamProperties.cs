/*
 * Holds one beam's two endpoints, fixed at construction, plus the section and rotation angle that
 * ADDTOLINES entries assign later; ToString prints only the start and end points.
 */
using Autodesk.AdvanceSteel.Geometry;

namespace AsCreateStructure
{
    class BeamProperties
    {
        public Point3d start;
        public Point3d end;
        public SteelSection steelSection;
        /// <summary>
        /// Taken from SET_THETA as read; it stays 0 until set.
        /// </summary>
        public double theta_deg;

        public BeamProperties(Point3d start, Point3d end)
        {
            this.start = start;
            this.end = end;
        }

        public void setTheta(double theta)
        {
            theta_deg = theta;
        }

        public override string ToString()
        {
            return string.Format("{0} {1}", start, end);
        }

        public void setSection(SteelSection sec)
        {
            steelSection = sec;
        }

        

    }
}
