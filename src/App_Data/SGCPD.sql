CREATE TABLE Usuario (IdUsuario INTEGER PRIMARY KEY, Nombre TEXT NOT NULL, Login TEXT NOT NULL UNIQUE);
CREATE TABLE UsuarioPagina (IdUsuario INTEGER NOT NULL REFERENCES Usuario, Pagina TEXT NOT NULL, PRIMARY KEY (IdUsuario, Pagina));
CREATE TABLE Gerencia (IdGerencia INTEGER PRIMARY KEY, Descripcion TEXT NOT NULL);
CREATE TABLE MaeArchivo (IdArchivo INTEGER PRIMARY KEY AUTOINCREMENT, Descripcion TEXT NOT NULL,
  IdUsuario INTEGER NOT NULL REFERENCES Usuario, IdGerencia INTEGER NOT NULL REFERENCES Gerencia);
CREATE TABLE Documento (IdDocumento INTEGER PRIMARY KEY, IdArchivo INTEGER NOT NULL REFERENCES MaeArchivo);
CREATE TABLE Indice (IdIndice INTEGER PRIMARY KEY, IdArchivo INTEGER NOT NULL REFERENCES MaeArchivo);

INSERT INTO Usuario VALUES (1, 'Ana Torres', 'ana'), (2, 'Luis Rojas', 'luis');
INSERT INTO UsuarioPagina VALUES (1, 'MaeArchivo_Form.aspx');
INSERT INTO Gerencia VALUES (1, 'Gerencia de Operaciones'), (2, 'Gerencia Comercial');
