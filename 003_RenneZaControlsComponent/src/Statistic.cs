/*
 * A TextBlock that carries a StatisticType and a property-name string, each kept in a plain
 * backing field with no added logic.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Controls;

namespace RenneZa.Controls.Component
{
    public class Statistic : TextBlock
    {
        private StatisticType type;
        private String property;

        public StatisticType Type 
        {
            get => type;
            set => type = value;
        }

        public String Property
        {
            get => property;
            set => property = value;
        }
    }
}
