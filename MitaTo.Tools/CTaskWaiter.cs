/*
 * Blocks a caller until a callback arrives, then returns a result code; the recovery variant wakes
 * only on code 3 and returns its first parameter.
 */
using System;
using System.Management.Automation;
using MitaTo;

class CTaskWaiter : ISystemCallback
{
    protected int hRes;
    protected System.Threading.AutoResetEvent pEvent;

    public CTaskWaiter()
    {
        hRes = -1;
        pEvent = new System.Threading.AutoResetEvent(false);
    }
    
    public int Wait()
    {
        // Auto-reset means a Notify that comes before Wait still releases it once.
        pEvent.WaitOne();
        return hRes;
    }

    public override int Notify(uint p_ulCode, UInt64 p_ullParam1, UInt64 p_ullParam2)
    {
        hRes = (int)p_ulCode;
        pEvent.Set();
        return 0;
    }
}
class CRecoveryWaiter : CTaskWaiter
{
    public override int Notify(uint p_ulCode, UInt64 p_ullParam1, UInt64 p_ullParam2)
    {
        // Other codes are ignored, so Wait keeps blocking.
        if (p_ulCode == 3)
        {
            hRes = (int)p_ullParam1;
            pEvent.Set();
        }
        return 0;
    }

}
