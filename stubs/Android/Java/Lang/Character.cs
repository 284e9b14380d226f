// Stand-in of Android for this project: java.lang.Character.
namespace Java.Lang
{
    public sealed class Character : Object
    {
        public Character(char value) => Value = value;

        internal char Value { get; }

        public char CharValue() => Value;

        public override bool Equals(object obj) => obj is Character other && other.Value == Value;

        public override int GetHashCode() => Value.GetHashCode();

        public override string ToString() => Value.ToString();
    }
}
