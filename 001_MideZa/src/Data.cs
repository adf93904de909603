/*
 * Plain property holders with parameterless constructors: LocalVarDataInfo keeps a local
 * variable's number, description, name, kind, unit, array and initial value as strings, and
 * ComboListUnit pairs an integer ID with a name.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace MideZa
{
    class LocalVarDataInfo
    {
        public string Number { get; set; }
        public string Description { get; set; }
        public string Name { get; set; }
        public string Kind { get; set; }
        public string Unit { get; set; }
        public string Array { get; set; }
        public string InitValue { get; set; }
        public LocalVarDataInfo() { }
    }

    public class ComboListUnit
    {
        public int ID { get; set; }
        public string Name { get; set; }

        public ComboListUnit()
        {
        }
    }
}
