/*
 * Mutable holder for four rendering values, a Cut flag and the integers Left, BoxLeft and
 * BoxRight, exposed through plain get/set properties with no validation or derived values.
 */
namespace DayPilot.Web.Ui.Data
{
    internal class Pixels
    {
        private bool cut;
        private int left;
        private int boxLeft;
        private int boxRight;

        public bool Cut
        {
            get { return cut; }
            set { cut = value; }
        }

        public int Left
        {
            get { return left; }
            set { left = value; }
        }

        public int BoxLeft
        {
            get { return boxLeft; }
            set { boxLeft = value; }
        }

        public int BoxRight
        {
            get { return boxRight; }
            set { boxRight = value; }
        }
    }
}
