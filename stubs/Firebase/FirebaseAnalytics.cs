// Stand-in for Firebase.Analytics (Firebase SDK): each event prints one line.
using System;
using System.Globalization;
using System.Text;

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal readonly string Name;
        internal readonly string Value;

        public Parameter(string parameterName, string parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }

        public Parameter(string parameterName, long parameterValue)
            : this(parameterName, parameterValue.ToString(CultureInfo.InvariantCulture))
        {
        }

        public Parameter(string parameterName, double parameterValue)
            : this(parameterName, parameterValue.ToString(CultureInfo.InvariantCulture))
        {
        }
    }

    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name, params Parameter[] parameters)
        {
            StringBuilder line = new StringBuilder("[Analytics] ").Append(name);
            foreach (Parameter parameter in parameters ?? new Parameter[0])
            {
                line.Append(' ').Append(parameter.Name).Append('=').Append(parameter.Value);
            }
            Console.WriteLine(line.ToString());
        }
    }
}
