using System;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.VariableCalculation
{
	/// <summary>
	/// The Kind of the type
	/// </summary>
	public enum TargetTypeKind
	{
		/// <summary>
		/// A float type
		/// </summary>
		FloatType,

		/// <summary>
		/// A pointer type
		/// </summary>
		PointerType,

		/// <summary>
		/// Opaque type
		/// </summary>
		OpaqueType,

		/// <summary>
		/// A typdef type
		/// </summary>
		TypedefType,

		/// <summary>
		/// A reference type
		/// </summary>
		ReferenceType,

		/// <summary>
		/// An array type
		/// </summary>
		ArrayType,

		/// <summary>
		/// A struct type
		/// </summary>
		StructType,

		/// <summary>
		/// A union type
		/// </summary>
		UnionType,

		/// <summary>
		/// An enum type
		/// </summary>
		EnumType,

		/// <summary>
		/// A bit field type
		/// </summary>
		BitfieldType,

		/// <summary>
		/// A qualifier type
		/// </summary>
		QualifierType,

		/// <summary>
		/// A boolean type
		/// </summary>
		BooleanType,

		/// <summary>
		/// An integer type
		/// </summary>
		IntegerType,

		/// <summary>
		/// A character type
		/// </summary>
		CharacterType,
	}

	/// <summary>
	/// Class that describes a target type
	/// </summary>
	public class TargetType
	{
		/// <summary>
		/// Creates a target type with the given kind
		/// </summary>
		/// <param name="kind">The target types kind</param>
		public TargetType(TargetTypeKind kind)
		{
			// Starts empty rather than null, so a new type's Description can be read without a
			// null check. The public setter can still store null.
			Description = "";
			TypeKind = kind;
		}

		/// <summary>
		/// Gets the kind of this type
		/// </summary>
		public TargetTypeKind TypeKind
		{
			get;
			// Only the constructor assigns the kind, so a type keeps its kind for its whole
			// lifetime.
			private set;
		}

		/// <summary>
		/// Gets or sets the description of this type
		/// </summary>
		public string Description
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the number of bits
		/// </summary>
		public uint NumberOfBits
		{
			// Starts at 0. No range or kind-specific check is made here.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the character encoding of the data
		/// type. Supported values: UNSIGNED, SIGNED, FLOAT or ASCII. Any value must contain at least one value.
		/// </summary>
		public string CodedType
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the minimum value of the variables this type describes
		/// </summary>
		public double Min
		{
			// Min and Max both start at 0 and are not checked against each other here, so a Min
			// greater than Max is accepted.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the maximum value of the variables this type describes
		/// </summary>
		public double Max
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the alignment of the data. Default 4. Supported values: 1, 2, 4 or 8.
		/// </summary>
		public TargetAlignment Alignment
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the Byte-order of the data type.
		/// </summary>
		public TargetByteOrder ByteOrder
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets a flag if this types can be atomically accessed.
		/// </summary>
		public bool IsAtomicAccessible
		{
			// Starts false until a caller sets it.
			get;
			set;
		}
	}
}
