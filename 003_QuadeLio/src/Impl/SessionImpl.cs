/*
 * Implements a .NET session over a Java session from the underlying library. Most properties read
 * through to the Java session. The factory methods wrap newly created Java requests in
 * AdhocQueryImpl, ModuleInvokeImpl or ModuleSpawnImpl, and SubmitRequest wraps the Java result in
 * a ResultSequenceImpl. Content insertion turns each .NET Content into a Java Content, either by
 * unwrapping a ContentImpl or by wrapping it in JavaContentWrapper, which calls back into the .NET
 * object when the Java session reads it. Java failures are translated into .NET exceptions, and
 * insert failures are tied back to the caller's own Content object.
 */
using System;

using com.lordarex.xcc ;
using com.lordarex.xcc.exceptions;
using com.lordarex.xcc.impl;
using java.lang;
using QuadeLio.Exceptions;
using System.Collections ;

namespace QuadeLio.Impl
{
	partial class SessionImpl : Session
	{
	
		private readonly com.lordarex.xcc.Session session;
		private readonly ContentSource contentSource;
		private readonly UserCredentials userCred;
		private RequestOptions defaultOptions;
	
		internal SessionImpl(com.lordarex.xcc.Session session, ContentSource cs)
		{
			this.session = session;
			this.contentSource = cs;
			// Credentials and default options are wrapped once here. UserCredentials and
			// DefaultRequestOptions then return these instances rather than re-reading the
			// session.
			this.userCred = new UserCredentialsImpl(session.getUserCredentials());
			this.defaultOptions = new RequestOptions(session.getDefaultRequestOptions());
		}
		
		public ContentSource ContentSource
		{
			get
			{
				return contentSource;
			}
		}
		
		public UserCredentials UserCredentials
		{
			get
			{
				return userCred;
			}
		}
		
		public string ContentBaseName
		{
			get
			{
				return session.getContentBaseName();
			}
		}
		
		public bool AutoCommit
		{
			get
			{
				return session.getAutoCommit();
			}
			set
			{
				try
				{
					session.setAutoCommit(value);
				}
				catch (System.Exception e)
				{
					throw ExceptionMapper.MapException(e);
				}
			}
		}
		
		public bool Closed
		{
			get
			{
				return session.isClosed();
			}
		}
		
		public ContentbaseMetaData ContentbaseMetaData
		{
			get
			{
				// A new metadata wrapper is created on every read.
				return new ContentbaseMetaDataImpl(session.getContentbaseMetaData(), this);
			}
		}
		
		public RequestOptions DefaultRequestOptions
		{
			get
			{
				return this.defaultOptions;
			}
			set
			{
				// A null value is replaced by a fresh RequestOptions with default values, so
				// DefaultRequestOptions is never null after a set. The same wrapper's Java object
				// is then passed to the session.
				this.defaultOptions = (value == null) ? new RequestOptions() : value;
				session.setDefaultRequestOptions(this.defaultOptions.JavaObject);
			}
		}
		
		public RequestOptions EffectiveRequestOptions
		{
			get
			{
				// Returns a new wrapper on every read.
				return new RequestOptions(session.getEffectiveRequestOptions());
			}
		}
		
		public ulong CurrentServerPointInTime
		{
			get
			{
				try
				{
					// The Java point in time is carried over as decimal text; for example, a
					// server value of 16171819 becomes 16171819UL. A value outside the ulong range
					// makes Parse throw OverflowException, which ExceptionMapper returns
					// unchanged.
					return ulong.Parse(session.getCurrentServerPointInTime().ToString());
				}
				catch (System.Exception e)
				{
					throw ExceptionMapper.MapException(e);
				}
			}
		}
		
		public object UserObject
		{
			get
			{
				return session.getUserObject();
			}
			set
			{
				session.setUserObject(value);
			}
		}
		
		public void  Commit()
		{
			session.commit();
		}
		
		public void  Rollback()
		{
			session.rollback();
		}
		
		public void  Close()
		{
			session.close();
		}
		
		public AdhocQuery NewAdhocQuery(string queryText, RequestOptions options)
		{
			// A null options argument is passed to the Java factory as null. The .NET options
			// object, possibly null, is also given to the new request wrapper; the module invoke
			// and spawn factories work the same way.
			return new AdhocQueryImpl(
				session.newAdhocQuery(queryText, (options == null) ? null : options.JavaObject)
				, options
				, this);
		}
		
		public AdhocQuery NewAdhocQuery(string queryText)
		{
			return NewAdhocQuery(queryText, null);
		}
		
		public ModuleInvoke NewModuleInvoke(string moduleUri, RequestOptions options)
		{
			return new ModuleInvokeImpl(
				session.newModuleInvoke(moduleUri, (options == null) ? null : options.JavaObject)
				, options
				, this);
		}
		
		public ModuleInvoke NewModuleInvoke(string moduleUri)
		{
			return NewModuleInvoke(moduleUri, null);
		}
		
		public ModuleSpawn NewModuleSpawn(string moduleUri, RequestOptions options)
		{
			return new ModuleSpawnImpl(
				session.newModuleSpawn(moduleUri, (options == null) ? null : options.JavaObject)
				, options
				, this);
		}
		
		public ModuleSpawn NewModuleSpawn(string moduleUri)
		{
			return NewModuleSpawn(moduleUri, null);
		}

		public ResultSequence SubmitRequest(Request request)
		{
			try
			{
				// The cast requires a request built by this session's factories. Any other Request
				// implementation throws InvalidCastException, which is not caught here.
				RequestImpl req = (RequestImpl) request;						
				return new ResultSequenceImpl(session.submitRequest(req.JavaObject));
			}
			catch (com.lordarex.xcc.exceptions.RequestException e)
			{
				throw mapRequestException(e, request);
			}
			catch (java.lang.IllegalStateException e)
			{
				throw new System.InvalidOperationException(e.Message, e); 
			}
			catch (java.lang.IllegalArgumentException e)
			{
				throw new System.ArgumentOutOfRangeException(e.Message, e); 
			}
		}

// session.insertContent() javadocs synopsis:
//Insert a document or array of documents into a content base.
//When a document of a certain uri exists already in the content base, it is overwritten. Overwriting ensures the 
//uniqueness of the document uri, so there is only one document possible per distinct document uri. 
//Note: Any document previously created with createContent(Content) is a candidate for insertion, as well as any 
//of the implementation provided Content subclasses.
//
//Parameters:
//  contents - an array of documents
//Throws:
//  IllegalArgumentException - if contents is null or the contents are from another session
//  IllegalStateException - if the session is closed.
//  RequestException - on all other request failures

		public void InsertContent(Content content)
		{
			// Puts the single item in a one-element array, so both overloads share the same
			// conversion and error handling.
			Content[] contents = new Content[1];
			contents[0] = content;
			InsertContent(contents);
		}

		public void  InsertContent(Content[] contents)
		{
			// Maps each Java content object back to the caller's Content, so an insert failure can
			// name the caller's own item.
			System.Collections.Hashtable map = new System.Collections.Hashtable();

			try
			{
				com.lordarex.xcc.Content[] javaContents = new com.lordarex.xcc.Content[contents.Length];
				
				for (int i=0; i < contents.Length; i++)
				{
					Content content = contents[i];
					com.lordarex.xcc.Content javaContent = javaContentObject(content);
					javaContents[i] = javaContent;
					
					map[javaContent] = content;
				}
								
				// Sends every converted item in a single insert call.
				session.insertContent(javaContents);
			}
			catch (com.lordarex.xcc.exceptions.ContentInsertEntityException e)
			{
				// Entity failures are handled before general insert failures and before other
				// request failures. The Java request is re-wrapped with no options, and the
				// failing Content is looked up in the map; it is null if the reported object is
				// not there.
				throw new QuadeLio.Exceptions.ContentInsertEntityException(
					e,
					new RequestImpl(e.getRequest(), null, this),
					(Content) map[e.getContent()]
					);
			}	  
			catch (com.lordarex.xcc.exceptions.ContentInsertException e)
			{
				throw new QuadeLio.Exceptions.ContentInsertException(
					e,
					new RequestImpl(e.getRequest(),null,this),
					(Content)map[e.getContent()]
					);
			}
			catch (com.lordarex.xcc.exceptions.RequestException e)
			{
				throw mapRequestException(e, new RequestImpl(e.getRequest(),null,this));
			}
			catch (java.lang.IllegalStateException e)
			{
				throw new System.InvalidOperationException(e.Message, e); 
			}
			catch (java.lang.IllegalArgumentException e)
			{
				throw new System.ArgumentOutOfRangeException(e.Message, e); 
			}
		}
	
		private com.lordarex.xcc.Content javaContentObject(Content content)
		{
			// A ContentImpl already holds a Java content object, so it is unwrapped. Any other
			// Content, including user-defined types, is adapted by JavaContentWrapper so the Java
			// session can call back into it.
			if (content is ContentImpl)
			{
				return ((ContentImpl) content).JavaObject;	
			}
			else
			{
				return new JavaContentWrapper(content);
			}
		}

	} // SessionImpl


	// Wraps a .NET content object so it can be inserted with session.insertContent(Java-com.lordarex.xcc.Content)
	class JavaContentWrapper : com.lordarex.xcc.Content
	{
		private readonly QuadeLio.Content content;
		
		internal JavaContentWrapper(QuadeLio.Content content) 
		{
			this.content = content;
		}
		
		public string getUri()
		{
			return content.Uri;
		}
		
		public com.lordarex.xcc.ContentCreateOptions getCreateOptions()
		{
			ContentCreateOptions options = content.CreateOptions;
			// A Content with no create options gets a new Java options object with default values
			// instead of null.
			return (options == null) ? new com.lordarex.xcc.ContentCreateOptions() : options.JavaObject;
		}
		
		public bool isRewindable()
		{
			return content.Rewindable;
		}
		
		public void  rewind()
		{
			content.Rewind();
		}
			
		public long size()
		{
			return content.Size();
		}
			
		public void  close()
		{
			try
			{
				content.Close();
			}
			catch (System.Exception e)
			{
				// Any .NET failure is rethrown as a Java IOException that carries only the
				// message.
				throw new java.io.IOException(e.Message);
			}
		}
			
		public java.io.InputStream openDataStream()
		{
			try
			{
				// Adapts the .NET stream to a Java InputStream for the Java session to read.
				// Failures while opening become a Java IOException with the message only.
				return new QuadeLio.IO.DNInputStreamAdapter(content.OpenDataStream());
			}
			catch (System.Exception e)
			{
				throw new java.io.IOException(e.Message);
			}
		}
		
	} // JavaContentWrapper
}
