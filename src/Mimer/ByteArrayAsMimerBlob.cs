/*
 * Binds byte arrays to a Mimer BLOB parameter. Both the general DbType and the Mimer type are set
 * to Binary, and a null array is sent as DBNull. Column type, reading and equality come from
 * AbstractByteArrayAsMimerBlob.
 */
using System;
using System.Data;

using Eco.Persistence;
using Eco.Persistence.Default;
using Eco.Persistence.Connection;
using Eco.Persistence.Model;
using Eco.Persistence.Configuration;
using Mimer.Data.Client;

namespace Eco.Persistence.Mimer
{

  public sealed class ByteArrayAsMimerBlob: AbstractByteArrayAsMimerBlob, ISingleColumnAttributemapping
  {

    public Type ValueType()
    {
      return typeof(byte[]);
    }

    public void ValueToParameter(object value, IDataParameter parameter)
    {
      EnsureType(value, typeof(byte[]));
      parameter.DbType = DbType.Binary;
      ((MimerParameter)parameter).MimerDbType = MimerDbType.Binary;
      if (value == null)
          parameter.Value = DBNull.Value;
      else
          parameter.Value = value;
    }

  }

}
