/*
 * An ArrayList that reserves index 0 with a null placeholder, plus a plain maximum/minimum pair.
 */
using System.Collections;

namespace CymeRa {
    public class MyArrayList : ArrayList {
        public MyArrayList() {
            this.Insert(0, null);
        }

        public override int Count {
            get {
               // The placeholder is hidden once items exist: three added items give base.Count 4
               // and Count 3, while with none added Count still reports 1.
               if (base.Count > 1) return base.Count - 1;
               else return base.Count;
            }
        }


    }

    public class Rates {
        double MyMax, MyMin;

        public double Maximum {
            get { return MyMax; }
            set { MyMax = value; }
        }

        public double Minimum {
            get { return MyMin; }
            set { MyMin = value; }
        }

        
    }
}
