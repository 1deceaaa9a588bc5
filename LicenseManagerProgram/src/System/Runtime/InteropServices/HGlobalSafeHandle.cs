using System;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Security.Permissions;

namespace System.Runtime.InteropServices
{
    /// <summary>
    ///  Представляет все ненулевые данные типа IntPtr в системе и памяти по указателю и обеспечивает освобождение памяти 
    /// в случае ее недоступности
    /// </summary>
    [HostProtectionAttribute(SecurityAction.LinkDemand, Resources = HostProtectionResource.ExternalProcessMgmt | HostProtectionResource.ExternalThreading)]
    public class HGlobalSafeHandle : SafeHandle
    {
        #region Объявления вспомогательных методов для доступа к API
        /// <summary>
        ///     Небезопасный/внешний метод для определения размера памяти [<see cref="System.Runtime.InteropServices.SafeHandle"/>] по адресу
        /// заданного ссылочного дискриптора.
        /// </summary>
        /// <param name="hMem">Ссылочный дискриптор - указатель на память блока памяти размер которого необходимо получить.</param>
        /// <returns> Размер памяти о которой идет ссылка для конкретного [<see cref="System.Runtime.InteropServices.SafeHandle"/>] </returns>
        [System.Runtime.InteropServices.DllImport("kernel32", CharSet = CharSet.None, ExactSpelling = false, SetLastError = true)]
        private static extern uint LocalSize(IntPtr hMem);
        #endregion


        #region Конструкторы
        /// <summary>
        /// Takes ownership of ptr. ReleaseHandle frees it with FreeHGlobal, so it must come from
        /// AllocHGlobal.
        /// </summary>
        public HGlobalSafeHandle(IntPtr ptr)
            : base(ptr, true)
        { }

        /// <summary>
        /// A zero handle counts as invalid, so nothing is freed for an instance made here.
        /// </summary>
        public HGlobalSafeHandle()
            : base(IntPtr.Zero, true)
        {
        }

        public HGlobalSafeHandle(int size)
            : base(Marshal.AllocHGlobal(size), true)
        { }

        /// <summary>
        /// The block is exactly buffer.Length bytes. A null buffer throws before anything is
        /// allocated.
        /// </summary>
        public HGlobalSafeHandle(byte[] buffer) //конструктор для выделения памяти и заполнения буфера 
            : this(buffer.Length)
        {
            Marshal.Copy(buffer, 0, handle, buffer.Length);
        }

        #endregion

        #region Операторы
        /// <summary>
        /// Every IntPtr converted this way becomes owned and is freed when the new handle is
        /// released.
        /// </summary>
        public static implicit operator HGlobalSafeHandle(IntPtr ptr)
        {
            return new HGlobalSafeHandle(ptr);
        }

        /// <summary>
        /// Returns the raw pointer without a reference count, so it is valid only until this handle
        /// is released.
        /// </summary>
        public static implicit operator IntPtr(HGlobalSafeHandle h)
        {
            return h.handle;
        }
        #endregion 

        #region Методы

        public uint Length
        {
            get
            {
                // The size comes from the OS block header, not from the size first requested.
                return LocalSize(handle);
            }
            set
            {
                // ReAllocHGlobal may move the block, so IntPtr copies taken earlier no longer
                // point to it.
                this.SetHandle(Marshal.ReAllocHGlobal(handle, new IntPtr(value)));
            }
        }
        #endregion
        #region Операторы
        /// <summary>
        /// Copies the whole block, with its length taken from Length.
        /// </summary>
        public static implicit operator Byte[](HGlobalSafeHandle h)
        {
            uint length = h.Length;
            byte[] ret = new byte[length];
            Marshal.Copy(h.handle, ret, 0, (int)length);
            return ret;
        }

        protected override bool ReleaseHandle()
        {
            Marshal.FreeHGlobal(handle);
            return true;
        }
        #endregion

        #region Возвращаемые свойства и вспомогательные методы
        public override bool IsInvalid
        {
            get { return handle == IntPtr.Zero; }
        }

        public override string ToString()
        {
            string ret;
            try
            {
                // Reads up to the first null terminator. Any failure gives an empty string.
                ret = Marshal.PtrToStringAuto(handle);
            }
            catch
            {
                ret = String.Empty;
            }
            return ret;
        }
        #endregion
    }
}
