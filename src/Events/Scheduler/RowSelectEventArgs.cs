/*
 * Reports a row being selected or deselected, using the row index from parameters.resource.index
 * and a parsed change value. Resource is left unset by the constructor and is assigned internally.
 */
using System;
using DayPilot.Json;
using DayPilot.Web.Ui.Enums.Scheduler;

namespace DayPilot.Web.Ui.Events.Scheduler
{
    public class RowSelectEventArgs : DayPilotEventArgs
    {
        int index;
        internal Resource resource;

        public RowSelectChange Change { get; private set; }

        internal RowSelectEventArgs(JsonData parameters, JsonData data) 
        {
            index = (int)parameters["resource"]["index"];
            Change = parseChange(parameters["change"]);
            Data = data;
        }


        public int Index 
        {
            get { return index;  
            }
        }

        public Resource Resource 
        {
            get { return resource;  
            }
        }

        /// <summary>
        /// Comparison is done in upper case, so "selected" and "Selected" both match. Any other
        /// string throws a plain Exception, and a null value throws NullReferenceException when
        /// ToUpper is called.
        /// </summary>
        RowSelectChange parseChange(JsonData src)
        {
            var str = (string)src;
            switch (str.ToUpper())
            {
                case "SELECTED":
                    return RowSelectChange.Selected;
                case "DESELECTED":
                    return RowSelectChange.Deselected;
            }
            throw new Exception("Unable to parse RowSelectChange value.");
        }
    }
}
