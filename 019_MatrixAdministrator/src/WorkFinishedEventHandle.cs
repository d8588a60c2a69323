/*
 * Callback signature reporting completion with an error object and an exception.
 */
using System;

namespace MatrixAdministrator
{
    public delegate void WorkFinishedEventHandle(object objError, Exception excExcpetion);
}
