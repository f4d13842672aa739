/*
 * Names the one-or-many multiplicity on each side of an association.
 */
using System;

namespace TELTATRA.BusinessCore.Enumerations
{
	[Obsolete("Delete it")]
	public enum AssociationCardinality
	{
		One_One,
		One_Many,
		Many_One,
		Many_Many
	}
}
