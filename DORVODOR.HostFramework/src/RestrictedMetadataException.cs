namespace DORVODOR.HostFramework
{
   using System;

   /// <summary>
   /// The exception that is thrown when a user tries to enter a restricted metadata.
   /// </summary>
   public class RestrictedMetadataException:HostFrameworkException
   {
      /// <summary>
      /// The key is placed into the message text as given.
      /// </summary>
      public RestrictedMetadataException(string metadata)
         :base( String.Format("The metadata key {0} is reserved, and cannot be explicitly set.", metadata))
      {  }
   }
}
