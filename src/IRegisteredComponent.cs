/*
 * Reports the Type that a registered component uses as its base class.
 */
using System;
public interface IRegisteredComponent
{
	Type GetRegisteredComponentBaseClassType();
}
