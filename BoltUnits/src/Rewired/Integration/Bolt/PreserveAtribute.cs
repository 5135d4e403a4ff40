/*
 * Empty attribute with no members, used as a marker on every unit class here.
 */
using System;

namespace Rewired.Integration.Bolt {
	internal class PreserveAtribute : Attribute {}
}
