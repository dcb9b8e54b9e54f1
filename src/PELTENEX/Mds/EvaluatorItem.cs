/*
 * Holds an expression's text, name and expected return type; the constructor takes expression
 * before name.
 */
using System;

namespace PELTENEX.Mds
{
    class EvaluatorItem
    {
        public Type ReturnType;
        public string Name;
        public string Expression;

        public EvaluatorItem(Type returnType, string expression, string name)
        {
            ReturnType = returnType;
            Expression = expression;
            Name = name;
        }
    }
}
