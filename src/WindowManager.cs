/*
 * Finds the top-level window of the current process through user32 P/Invoke and caches the handle
 * per process ID in a static Hashtable. GetCurrentWindowHandle returns the cached handle while
 * IsWindow still reports it valid. Otherwise it enumerates top-level windows with EnumWindowsProc,
 * which stores the first parentless window owned by this process and stops the enumeration. Every
 * call goes to user32 or kernel32, so this works only on Windows.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.InteropServices;

public class WindowManager
{
    public delegate bool WNDENUMPROC(IntPtr hwnd, uint lParam);

    [DllImport("user32.dll")]
    public static extern bool GetCursorPos(out CPOINT IpPoint);

    [DllImport("user32.dll")]
    public static extern int ClientToScreen(IntPtr hwnd, ref CPOINT ipPoint);

    [DllImport("user32.dll")]
    public static extern IntPtr GetForegroundWindow();

    [DllImport("user32.dll")]
    public static extern IntPtr FindWindow(string IpClassName, string IpWindowName);
    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    public static extern int ShowWindow(IntPtr hwnd, int nCmdShow);
    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    public static extern int SetWindowText(IntPtr hwnd, string IpWindowName);
    [DllImport("user32.dll", SetLastError = true)]
    public static extern bool EnumWindows(WNDENUMPROC lpEnumFunc, uint lParam);
    [DllImport("user32.dll", SetLastError = true)]
    public static extern IntPtr GetParent(IntPtr hWnd);

    [DllImport("user32.dll")]
    public static extern uint GetWindowThreadProcessId(IntPtr hWnd, ref uint lpdwProcessId);

    [DllImport("user32.dll")]
    public static extern bool IsWindow(IntPtr hWnd);

    [DllImport("kernel32.dll")]
    public static extern void SetLastError(uint dwErrCode);

    private static Hashtable processWnd = null;

    static WindowManager()
    {
        if (processWnd == null)
        {
            processWnd = new Hashtable();
        }
    }

    /// <summary>
    /// 获取当前进程游戏窗口句柄
    /// </summary>
    /// <returns></returns>
    public static IntPtr GetCurrentWindowHandle()
    {
        IntPtr mainWindowHandle = IntPtr.Zero;
        uint processId = (uint)Process.GetCurrentProcess().Id;
        // The key is the boxed uint process ID, the same type EnumWindowsProc stores, so the
        // lookup matches.
        object oj = processWnd[processId];
        if (oj != null)
        {
            mainWindowHandle = (IntPtr)oj;
            // 线程ID和进程ID的加入验证安全性，防止句柄被回收时出现找不到
            if (mainWindowHandle != IntPtr.Zero && WindowManager.IsWindow(mainWindowHandle))
            {
                return mainWindowHandle;
            }

            mainWindowHandle = IntPtr.Zero;
        }

        // EnumWindows返回值是非零表示成功，返回值是零表示失败
        bool ret = WindowManager.EnumWindows(new WindowManager.WNDENUMPROC(EnumWindowsProc), processId);
        // EnumWindows returns false both when it fails and when the callback stops it. The
        // callback sets the last error to 0 on a match, so false together with error 0 means a
        // window was found.
        if (!ret && Marshal.GetLastWin32Error() == 0)
        {
            // 因为有匿名windows窗口，当其工作线程结束时会被回收
            oj = processWnd[processId];
            if (oj != null)
            {
                mainWindowHandle = (IntPtr)oj;
            }
        }

        // Returns IntPtr.Zero when no window of this process was found.
        return mainWindowHandle;
    }

    /// <summary>
    /// 本进程可能有多个线程拥有windows类型，下面只关联主线程
    /// </summary>
    /// <param name="hwnd"></param>
    /// <param name="lParam"></param>
    /// <returns></returns>
    private static bool EnumWindowsProc(IntPtr hwnd, uint lParam)
    {
        uint processId = 0;
        // Only windows without a parent are considered.
        if (GetParent(hwnd) == IntPtr.Zero)
        {
            WindowManager.GetWindowThreadProcessId(hwnd, ref processId);
            if (processId == lParam)
            {
                processWnd[processId] = hwnd;
                WindowManager.SetLastError(0);
                // Returning false stops the enumeration at the first matching window.
                return false;
            }
        }

        return true;
    }
}

/// <summary>
/// The layout matches the Win32 POINT used by GetCursorPos and ClientToScreen: two 32-bit ints, X
/// then Y.
/// </summary>
public struct CPOINT
{
    public int X;
    public int Y;
}
