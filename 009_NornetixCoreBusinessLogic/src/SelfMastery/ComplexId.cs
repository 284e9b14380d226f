/*
 * Holds an identifier made of ordered string parts and compares or equates two identifiers part by
 * part, using ordinal case-insensitive rules; ToString joins the parts with a vertical bar.
 */
using System;
using System.Linq;

namespace Nornetix.Core.BusinessLogic.SelfMastery
{
	public sealed class ComplexId : IEquatable<ComplexId>, IComparable<ComplexId>
	{
		string[] _idParts;

		/// <summary>
		/// Builds a one-part id from the number's ToString text, so 42 becomes the single part
		/// "42".
		/// </summary>
		public ComplexId(int id)
			: this(id.ToString())
		{
			
		}

		public ComplexId(params string[] idParts)
		{
			_idParts = idParts;
		}

		public string this[int partIndex]
		{
			get
			{
				if (partIndex < 0 || partIndex >= _idParts.Length)
				{
					throw new IndexOutOfRangeException();
				}
				else
				{
					return _idParts[partIndex];
				}
			}
		}

		public int CompareTo(ComplexId other)
		{
			// Part count decides first: a one-part id sorts before any two-part id, whatever its
			// text.
			if (other._idParts.Length != _idParts.Length)
			{
				return _idParts.Length.CompareTo(other._idParts.Length);
			}
			for (var index = 0; index < _idParts.Length; index++)
			{
				var test = String.Compare(_idParts[index], other._idParts[index], StringComparison.OrdinalIgnoreCase);
				if (test != 0)
				{
					return test;
				}
			}
			return 0;
		}

		public bool Equals(ComplexId other)
		{
			if (other._idParts.Length != _idParts.Length)
			{
				return false;
			}
			for (var index = 0; index < _idParts.Length; index++)
			{
				if (String.Equals(_idParts[index], other._idParts[index], StringComparison.OrdinalIgnoreCase) == false)
				{
					return false;
				}
			}
			return true;
		}

		public override string ToString()
		{
			// Parts "7" and "x" print as "7|x".
			return $"{String.Join("|", _idParts)}";
		}
	}
}
