using System;
using DRAVEVIO.Robotics.Processes.Arc;
using DRAVEVIO.Robotics.AW.Diagnostics;

namespace DRAVEVIO.Robotics.AW.PowerSources
{
    /// <summary>
    /// Tunes a power source's variables: corrections of the running weld, written only while the
    /// arc burns.
    /// </summary>
    public class IntegratedPSTuning : ITune
    {
        private TuningVariable[] _variables;
        private bool _arcBurning = false;

        /// <summary />
        public IntegratedPSTuning(TuningVariable[] variables)
        {
            _variables = variables;
        }

        /// <summary />
        public override void Dispose()
        {
        }

        /// <summary />
        public override TuningVariable[] QueryVariables()
        {
            return _variables;
        }

        /// <summary />
        public override void Start()
        {
            _arcBurning = true;
        }

        /// <summary>Sets the values back to 0 for the new segment.</summary>
        public override void NewWeldSegment()
        {
            foreach (TuningVariable variable in _variables)
            {
                variable.Value = 0;
            }
        }

        /// <summary />
        public override void Stop()
        {
            _arcBurning = false;
        }

        /// <summary>Gives null for a name it does not have.</summary>
        public override void ReadVariable(string varName, out TuningVariable variable)
        {
            variable = Array.Find(_variables, v => v.Name == varName);
        }

        /// <summary />
        public override void WriteVariable(TuningVariable variable)
        {
            TuningVariable own = Array.Find(_variables, v => v.Name == variable.Name);
            if (_arcBurning && own != null)
            {
                own.Value = variable.Value;
            }
            else
            {
                Debug.WriteLine(null, this, "WriteVariable", variable.Name + " was not written: unknown, or no arc is burning");
            }
        }
    }
}
