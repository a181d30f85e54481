using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Alvolix.Classes
{
    /// <summary>
    /// One continuous-contract definition: a line of alvolix.primary.cc or customized.cc and a row of
    /// the contract builder's grid.
    /// </summary>
    public class CCControllerItem
    {
        /// <summary>Name's value; the note file is named after it.</summary>
        public string name = "";

        public string Symbol { get; set; } = "";

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public TradingDay TDay { get; set; }

        /// <summary>TDay under the name the edit form and the grid use.</summary>
        public TradingDay RollBefore
        {
            get { return TDay; }
            set { TDay = value; }
        }

        public ContractType CType { get; set; }

        public int NumDays { get; set; }

        /// <summary>NumDays under the name the grid shows.</summary>
        public int DaysBefore
        {
            get { return NumDays; }
        }

        public List<int> ContractMonthsList { get; set; } = new List<int>();

        /// <summary>The months as the .cc files hold them, e.g. "3;6;9;12".</summary>
        public string ContractMonthsDelimited
        {
            get { return string.Join(";", ContractMonthsList); }
        }

        /// <summary>The months as the grid shows them, e.g. "Mar Jun Sep Dec".</summary>
        public string ContractMonths
        {
            get { return string.Join(" ", ContractMonthsList.Select(m => m >= 1 && m <= 12 ? DateTimeFormatInfo.InvariantInfo.GetAbbreviatedMonthName(m) : m.ToString())); }
        }

        public bool ElevatePricesToAvoidNegatives { get; set; }

        public int NumBackmonthAutoRoll { get; set; }

        public RollType TypeOfRoll { get; set; }

        public string UserNotes { get; set; } = "";
    }
}
