using System;

// Token: 0x02000013 RID: 19
public sealed class MonoPInvokeCallbackAttribute : Attribute
{
	// Token: 0x0600000F RID: 15 RVA: 0x00002218 File Offset: 0x00000418
	public MonoPInvokeCallbackAttribute(Type type)
	{
	}
}
